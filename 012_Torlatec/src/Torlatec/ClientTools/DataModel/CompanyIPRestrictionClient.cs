/*
 * Presents a stored IPv4 restriction for client editing. The base record keeps the address as one
 * 32-bit int, and IpAddress turns that int into dotted text and parses text back into it. Disabled
 * and Comment pass straight through to base fields, and IsSavedRow treats a zero address as not
 * yet saved.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Text;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.ClientTools.DataModel
{
    public class CompanyIPRestrictionClient : CompanyIPRestriction, INotifyPropertyChanged
    {
        [Display(Name = nameof(IpAddress), ResourceType = typeof(CompanyLogClientText))]
        public string IpAddress { get
            {

                string ipAddr = string.Empty;
                if (this._IPAddress < 0)
                {
                    var internalIp = new IPAddress(BitConverter.GetBytes(this._IPAddress));
                    var str = internalIp.ToString();
                    var nums = str.Split('.');
                    var sb = StringBuilderReuse.Create();
                    for (int i = nums.Length - 1; i >= 0; i--)
                    {

                        if (i != 0)
                            sb.Append(nums[i] + ".");

                        else sb.Append(nums[i]);
                    }
                    ipAddr = sb.ToStringAndRelease();

                }
                else
                    ipAddr = IPAddress.Parse(this._IPAddress.ToString()).ToString();
                return ipAddr;
            }
            set
            {
                this._IPAddress = GetIpAddressAsInt(value);
                NotifyPropertyChanged(nameof(IpAddress));
            }
        }

        [Display(Name = nameof(Disabled), ResourceType = typeof(SubscriptionClientText))]
        public bool Disabled
        {
            get { return _Disabled; }
            set { _Disabled = value; NotifyPropertyChanged(nameof(Disabled)); }
        }

        [StringLength(100)]
        [Display(Name = nameof(Comment), ResourceType = typeof(SubscriptionClientText))]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; NotifyPropertyChanged(nameof(Comment)); }
        }

        private int GetIpAddressAsInt(string ipAddress)
        {
            var len = ipAddress.Length;
            var returnVal = 0;
            var val = 0;
            for (int i = 0; i < len; i++)
            {
                var c = ipAddress[i];
                //Check for special characters which means we start processing
                //the next number.
                switch (c)
                {
                    case '.':
                    case ':':
                        returnVal <<= 8;
                        returnVal |= val;
                        val = 0;
                        break;
                    default:
                        val = (val * 10) + (c - '0');
                        break;
                }
            }
            returnVal <<= 8;
            returnVal |= val;
            return returnVal;
        }

        public bool IsSavedRow
        {
            get { return this._IPAddress != 0; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the object itself, so anything bound through CalculatedFields reaches these same
        /// properties.
        /// </summary>
        public object CalculatedFields { get { return this; } }
    }
}
