/*
 * Lets a form be moved by dragging a chosen control. Mouse down on that control records the
 * cursor's screen position and the form's location, mouse move shifts the form by how far the
 * cursor has travelled since, and mouse up stops tracking. The three handlers share the _dragging
 * flag and the two saved points.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elterex.Pay.Pos.Controls
{
    public partial class DraggableBorderlessForm : Form
    {
        private bool _dragging;
        private Point _dragCursorPoint;
        private Point _dragFormPoint;

        private Control _draggableControl;
        public Control DraggableControl
        {
            get { return _draggableControl; }
            // Assigning null throws NullReferenceException at the first event subscription.
            set
            {
                _draggableControl = value;
                _draggableControl.MouseDown += DraggableControl_MouseDown;
                _draggableControl.MouseMove += DraggableControl_MouseMove;
                _draggableControl.MouseUp += DraggableControl_MouseUp;
            }
        }

        public DraggableBorderlessForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only this constructor sets the tool-window border and wires a drag control.
        /// </summary>
        public DraggableBorderlessForm(Control draggableControl)
        {
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            DraggableControl = draggableControl;
        }

        private void DraggableControl_MouseUp(object sender, MouseEventArgs e)
        {
            _dragging = false;
        }

        private void DraggableControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragging)
            {
                // Uses screen coordinates, so the offset holds while the form moves under the
                // cursor: pressed at (100,100) with the form at (300,200), moving to (130,90)
                // gives dif (30,-10) and Location (330,190).
                var dif = Point.Subtract(Cursor.Position, new Size(_dragCursorPoint));
                Location = Point.Add(_dragFormPoint, new Size(dif));
            }
        }

        private void DraggableControl_MouseDown(object sender, MouseEventArgs e)
        {
            _dragging = true;
            _dragCursorPoint = Cursor.Position;
            _dragFormPoint = Location;
        }
    }
}
