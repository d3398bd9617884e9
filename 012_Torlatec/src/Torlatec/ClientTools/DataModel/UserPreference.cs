using System;
using Torlatec.DataModel;
using Torlatec.Common;
using System.Collections.Generic;

namespace Torlatec.ClientTools.DataModel
{
#if !SILVERLIGHT && !__IOS__ && !ANDROID
    public class UserPreference : TorlatecStreamableEntity
    {
        UserWindowsSetting[] WindowsSettings;

        internal bool Updated;
        internal long Flags;
        public bool ChangePassword { get { return (Flags & 1L) != 0; } set { SetFlag(0, value); } }
        public bool BankStatementHorisontal { get { return (Flags & 2L) != 0; } set { SetFlag(1, value); } }

        public bool TransactionReport_skipBlank { get { return (Flags & 4L) == 0; } set { SetFlag(2, !value); } }
        public bool TransactionReport_isAscending { get { return (Flags & 8L) == 0; } set { SetFlag(3, !value); } }

        public bool Debtor_skipBlank { get { return (Flags & 16L) == 0; } set { SetFlag(4, !value); } }
        public bool Debtor_isAscending { get { return (Flags & 32L) == 0; } set { SetFlag(5, !value); } }
        public bool Debtor_OnlyOpen { get { return (Flags & 64L) == 0; } set { SetFlag(6, !value); } }

        public bool Inventory_skipBlank { get { return (Flags & 128L) == 0; } set { SetFlag(7, !value); } }
        public bool Inventory_isAscending { get { return (Flags & 256L) == 0; } set { SetFlag(8, !value); } }

        void SetFlag(int bit, bool value)
        {
            var old = Flags;
            Flags = (Flags & ~(1L << bit)) | (value ? (1L << bit) : 0L);
            if (old != Flags)
                Updated = true;
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 12819; }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (r.readByte() != 1)
                return;
            WindowsSettings = (UserWindowsSetting[])r.ToArray(typeof(UserWindowsSetting));
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write((byte)1);
            w.ToStream(WindowsSettings, false);
        }

        public UserWindowsSetting GetWindowSetting(string ControlName)
        {
            if (WindowsSettings != null)
            {
                foreach (var c in WindowsSettings)
                {
                    if (c.name == ControlName)
                        return c;
                }
            }
            return null;
        }

        public void UpdateWindowSetting(UserWindowsSetting ControlSetting)
        {
            Updated = true;
            var name = ControlSetting.name;
            int count;
            var arr = WindowsSettings;
            if (arr != null)
            {
                count = arr.Length;
                for (int x = 0; x < count; x++)
                {
                    if (arr[x].name == name)
                    {
                        UserControlPropertiesBase cp = null;
                        UserControlPropertiesBase.ControlList.TryGetValue(name, out cp);
                        bool isFloatable = false;
                        if (cp != null)
                            isFloatable = cp.isFloatable;
                        bool removeControl = false;
                        if (isFloatable)
                        {
                            if (ControlSetting.dockingType == 1)
                                removeControl = true;
                        }
                        else
                        {
                            if (ControlSetting.dockingType == 0 && ControlSetting.dockingPos == 0)
                                removeControl = true;
                        }
                        if (removeControl)
                        {
                            Array.Copy(arr, x + 1, arr, x, count - x - 1);
                            Array.Resize(ref WindowsSettings, count - 1);
                            return;
                        }
                        else
                        {
                            arr[x] = ControlSetting;
                            return;
                        }

                    }
                }
            }
            else
                count = 0;

            Array.Resize(ref WindowsSettings, count + 1);
            WindowsSettings[count] = ControlSetting;
        }
    }
#endif

    public class UserWindowsSetting : TorlatecStreamableEntity
    {
        public string name;
        public long floatHeight;
        public long floatWidth;
        public byte dockingType;
        public byte dockingPos;

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 12818; }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            var version = r.readByte();
            if (version < 1)
                VersionException.Exit(this, version);
            name = r.readString();
            dockingType = r.readByte();
            if (dockingType == 0)
                dockingPos = r.readByte();
            else if (version > 1 || dockingType == 1)
            {
                floatHeight = StreamingManager.readNum(r);
                floatWidth = StreamingManager.readNum(r);
            }
            if (floatHeight <= 10)
                floatHeight = 500;
            if (floatWidth <= 10)
                floatWidth = 600;

        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write((byte)2);
            Streaming.writeString(name, w);
            w.write(dockingType);
            if (dockingType == 0)
            {
                w.write(dockingPos);
                return;
            }
            var height = floatHeight;
            if (height == 500)
                height = 0;
            StreamingManager.writeNum(height, w);
            var width = floatWidth;
            if (width == 600)
                width = 0;
            StreamingManager.writeNum(width, w);
        }
    }

    public class UserWindowsSettingClient : UserWindowsSetting
    {
        public string Name { get { return name; } set { name = value; } }
        public double FloatHeight
        {
            get { return floatHeight; }
            set { floatHeight = Convert.ToInt64(value); }
        }
        public double FloatWidth
        {
            get { return floatWidth; }
            set { floatWidth = Convert.ToInt64(value); }
        }
        public byte DockingType { get { return dockingType; } set { dockingType = value; } }
        public byte DockingPos { get { return dockingPos; } set { dockingPos = value; } }
    }

    public class LabelSort : System.Collections.IComparer
    {
        public int Compare(object _x, object _y)
        {
            var x = (Torlatec.DataModel.UserLabel)_x;
            var y = (Torlatec.DataModel.UserLabel)_y;
            var comp = string.Compare(x._Label, y._Label, StringComparison.CurrentCultureIgnoreCase);
            if (comp != 0)
                return comp;
            comp = (int)x._Language - (int)y._Language;
            if (comp != 0)
                return comp;
            return x.RowId - y.RowId;
        }
    }

#if !SILVERLIGHT
    public class UserLabelText
    {
        public static string Label { get { return Torlatec.ClientTools.Localization.lookup("Label"); } }
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Text"); } }
    }
#endif
    
    [ClientTable(LabelKey = "Labels")]
    public class UserLabelClient : Torlatec.DataModel.UserLabel, System.ComponentModel.INotifyPropertyChanged
    {
        [System.ComponentModel.DataAnnotations.StringLength(30)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Label", ResourceType = typeof(UserLabelText))]
        [System.ComponentModel.DataAnnotations.Key]
        public string Label
        {
            get { return _Label; }
            set { this._Label = value; NotifyPropertyChanged("Label"); }
        }

        [System.ComponentModel.DataAnnotations.StringLength(500)]
        [System.ComponentModel.DataAnnotations.Display(Name = "Text", ResourceType = typeof(UserLabelText))]
        [System.ComponentModel.DataAnnotations.Required]
        public string Text
        {
            get { return _Text; }
            set { this._Text = value; NotifyPropertyChanged("Text"); }
        }


        [AppEnum(EnumName = "Language", MinSelectedIndex = 1)]
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Display(Name = "Language", ResourceType = typeof(UserClientText))]
        public string Language
        {
            get { return AppEnums.Language.ToString((int)_Language); }
            set
            {
                if (value == null) return;
                _Language = (Torlatec.Common.Language)AppEnums.Language.IndexOf(value);
                NotifyPropertyChanged("Language");
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
