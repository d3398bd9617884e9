/*
 * Client record for a project group, carrying the group's key and name, the default flag, pairs of
 * GL posting accounts, a number series reference and WIP switches. Each property reads and writes
 * an inherited backing field and raises PropertyChanged with its own name on every set.
 * UseCostInWIP is the only property that converts: it exposes a bool field as text from the
 * WIPValue app enum, so bindings work with enum text while the record keeps true or false.
 * CompanyRef and CalculatedFields follow the same pattern as the other project client classes.
 */
using Torlatec;
using Torlatec.Common;
using Torlatec.DataModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using Torlatec.ClientTools.Util;
using Torlatec.ClientTools;
using ZenmeTor.Service;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
	[ClientTable(LabelKey = "ProjectGroups")]
	public class ProjectGroupClient : ProjectGroup, INotifyPropertyChanged
	{
		/// <summary>
		/// The group code is the key, required and limited to 20 characters; Name below allows 40.
		/// </summary>
		[StringLength(20)]
		[Display(Name = "Group", ResourceType = typeof(InvGroupText))]
		[Key]
		[Required]
		public string Group
		{
			get { return _Group; }
			set { _Group = value; NotifyPropertyChanged("Group"); }
		}

		[StringLength(40)]
		[Display(Name = "Name", ResourceType = typeof(InvGroupText))]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; NotifyPropertyChanged("Name"); }
		}

		[Display(Name = "IsDefault", ResourceType = typeof(DCGroupText))]
		public bool IsDefault
		{
			get { return _Default; }
			// Backed by the inherited _Default field.
			set { _Default = value; NotifyPropertyChanged("IsDefault"); }
		}

		/// <summary>
		/// The GL account properties come in pairs, each account followed by its Offset
		/// counterpart, and every one stores a GLAccount key string. Nothing in this class checks
		/// that both members of a pair are set.
		/// </summary>
		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "WorkInProgress", ResourceType = typeof(InvGroupText))]
		public string WorkInProgress
		{
			get { return _WorkInProgress; }
			set { _WorkInProgress = value; NotifyPropertyChanged("WorkInProgress"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "WorkInProgressOffset", ResourceType = typeof(InvGroupText))]
		public string WorkInProgressOffset
		{
			get { return _WorkInProgressOffset; }
			set { _WorkInProgressOffset = value; NotifyPropertyChanged("WorkInProgressOffset"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "Outlay", ResourceType = typeof(InvGroupText))]
		public string Outlay
		{
			get { return _Outlay; }
			set { _Outlay = value; NotifyPropertyChanged("Outlay"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "OutlayOffset", ResourceType = typeof(InvGroupText))]
		public string OutlayOffset
		{
			get { return _OutlayOffset; }
			set { _OutlayOffset = value; NotifyPropertyChanged("OutlayOffset"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "Materials", ResourceType = typeof(InvGroupText))]
		public string Materials
		{
			get { return _Materials; }
			set { _Materials = value; NotifyPropertyChanged("Materials"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "MaterialsOffset", ResourceType = typeof(InvGroupText))]
		public string MaterialsOffset
		{
			get { return _MaterialsOffset; }
			set { _MaterialsOffset = value; NotifyPropertyChanged("MaterialsOffset"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "Adjustment", ResourceType = typeof(InvGroupText))]
		public string Adjustment
		{
			get { return _Adjustment; }
			set { _Adjustment = value; NotifyPropertyChanged("Adjustment"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "AdjustmentOffset", ResourceType = typeof(InvGroupText))]
		public string AdjustmentOffset
		{
			get { return _AdjustmentOffset; }
			set { _AdjustmentOffset = value; NotifyPropertyChanged("AdjustmentOffset"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "InvoiceAdjustment", ResourceType = typeof(InvGroupText))]
		public string InvoiceAdjustment
		{
			get { return _InvoiceAdjustment; }
			set { _InvoiceAdjustment = value; NotifyPropertyChanged("InvoiceAdjustment"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "InvoiceAdjustmentOffset", ResourceType = typeof(InvGroupText))]
		public string InvoiceAdjustmentOffset
		{
			get { return _InvoiceAdjustmentOffset; }
			set { _InvoiceAdjustmentOffset = value; NotifyPropertyChanged("InvoiceAdjustmentOffset"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "ReversedWIP", ResourceType = typeof(InvGroupText))]
		public string ReversedWIP
		{
			get { return _ReversedWIP; }
			set { _ReversedWIP = value; NotifyPropertyChanged("ReversedWIP"); }
		}

		[ForeignKey(ForeignKeyTable = typeof(GLAccount))]
		[Display(Name = "ReversedWIPOffset", ResourceType = typeof(InvGroupText))]
		public string ReversedWIPOffset
		{
			get { return _ReversedWIPOffset; }
			set { _ReversedWIPOffset = value; NotifyPropertyChanged("ReversedWIPOffset"); }
		}

		/// <summary>
		/// Stores the key of a NumberSerie record as a string.
		/// </summary>
		[ForeignKey(ForeignKeyTable = typeof(NumberSerie))]
		[Display(Name = "AutoNumber", ResourceType = typeof(DCGroupText))]
		public string AutoNumber
		{
			get { return _AutoNumber; }
			set { _AutoNumber = value; NotifyPropertyChanged("AutoNumber"); }
		}

		/// <summary>
		/// The Display label key PostWIP differs from the property name UseCostInWIP; the AppEnum
		/// attribute names the same WIPValue enum that the getter and setter use.
		/// </summary>
		[AppEnum(EnumName = "WIPValue")]
		[Display(Name = "PostWIP", ResourceType = typeof(InvGroupText))]
		public string UseCostInWIP
		{
			// Turns the stored bool back into WIPValue text through AppEnums.WIPValue.ToString.
			get { return AppEnums.WIPValue.ToString(_UseCostInWIP); }
			set
			{
                // A null value is ignored without raising PropertyChanged, leaving the stored flag
                // as it was.
                if (value == null)
                    return;
                // Only text whose WIPValue index is 1 stores true; any other text, whatever index
                // IndexOf reports for it, stores false. For example, the enum's second entry gives
                // true and its first entry gives false.
                _UseCostInWIP = (AppEnums.WIPValue.IndexOf(value) == 1);
				NotifyPropertyChanged("UseCostInWIP");
			}
		}

		[Display(Name = "Invoiceable", ResourceType = typeof(ProjectTransClientText))]
		public bool Invoiceable
		{
			get { return _Invoiceable; }
			set { _Invoiceable = value; NotifyPropertyChanged("Invoiceable"); }
		}

		[Display(Name = "AutoWIP", ResourceType = typeof(ProjectTransClientText))]
		public bool AutoWIP
		{
			get { return _AutoWIP; }
			set { _AutoWIP = value; NotifyPropertyChanged("AutoWIP"); }
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void NotifyPropertyChanged(string propertyName)
		{
			// The ?. operator skips the call when no handler is attached.
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public object CalculatedFields
		{
			get { return this; }
		}

		[Reporting]
		[JsonIgnore]
		public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
	}
}
