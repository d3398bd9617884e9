/*
 * Client-side wrappers over support ticket and support line records expose the stored fields as
 * bindable properties with length and display attributes, and raise PropertyChanged when a setter
 * stores a value. A SupportTicketClient carries its lines as an enumerable of SupportLineClient.
 * Both types convert the stored creation time to local time on every read. The ticket type is
 * exchanged as text through the SupportType app enum rather than as the numeric enum.
 */
using System;
using System.Collections.Generic;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.DataModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Torlatec.ClientTools.DataModel
{
    public class SupportLineClient : SupportLine, INotifyPropertyChanged
    {

        [StringLength(1000)]
        [Display(Name="Comment", ResourceType=typeof(SupportLineClientText))]
        public string Comment
        {
            // Comment reads and writes the base _Text field, but the notification is raised under
            // the name "Comment", so bindings must use that name.
            get { return _Text; }
            set { _Text = value; NotifyPropertyChanged("Comment"); }
        }

        [Display(Name="Created", ResourceType=typeof(SupportLineClientText))]
        public DateTime Created { get { return (DateTime)_Created.ToLocalTime(); } }

        public string UserName { get; set; }

        public UserDocsClient UserDocData { get; set; }

        /// <summary>
        /// Yields the attached document's Text, or an empty string when no document is attached, so
        /// a binding never receives null from a missing attachment.
        /// </summary>
        public string AttachmentName 
        { 
            get 
            {
                if (UserDocData != null)
                    return UserDocData.Text;

                return string.Empty; 
            } 
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); ;
        }
    }

    public class SupportTicketClient : SupportTicket, INotifyPropertyChanged
    {
        [StringLength(100)]
        [Display(Name="Title", ResourceType=typeof(SupportTicketClientText))]
        public string Title
        {
            get { return _Title; }
            set { _Title = value; NotifyPropertyChanged("Title"); }
        }
                    
        [Display(Name="Created", ResourceType=typeof(SupportTicketClientText))]
        public DateTime Created { get { return (DateTime)_Created.ToLocalTime(); } }

        [AppEnum(EnumName = "SupportType", Enumtype = typeof(Torlatec.DataModel.SupportType))]
        [Display(Name="TicketType", ResourceType=typeof(SupportTicketClientText))]
        public string TicketType
        {
            // The stored enum value is cast to int and used to look up its display text in the
            // SupportType app enum.
            get { return AppEnums.SupportType.ToString((int)_TicketType); }
            set
            {
                // A null assignment is ignored, so the previous type is kept and no notification
                // is raised.
                if (value == null)
                    return;

                // The position of the text within the app enum is cast back to the SupportType
                // enum.
                _TicketType = (Torlatec.DataModel.SupportType)AppEnums.SupportType.IndexOf(value);
                NotifyPropertyChanged("TicketType");
             }
        }

        public string UserName { get; set; }

        [Display(Name="Closed", ResourceType=typeof(SupportTicketClientText))]
        public bool Closed
        {
            get { return _Closed; }
            set
            {
                _Closed = value;
                NotifyPropertyChanged("Closed");
            }
        }

        /// <summary>
        /// A plain auto-property, so replacing the line collection raises no notification.
        /// </summary>
        public IEnumerable<SupportLineClient> Lines { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); ;
        }
    }
}
