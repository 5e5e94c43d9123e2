/*
 * Holds one contact's details as twelve string fields, each read and written through a matching
 * property that returns or stores the value as given, with no checks or conversion.
 */
#region Using Directives

using Domino;

using System.IO.Compression;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
#endregion

namespace QuadeRio
{
	/// <summary>
	/// Only the parameterless constructor exists, so a new instance starts with every field null
	/// until its property is set; reading a property that was never assigned gives null, not an
	/// empty string.
	/// </summary>
	public class ContactsClass
	{
		// Fields
        private string businessAddress;
		/// <summary>
		/// Fields are private and touched only by their own property, so the two always agree.
		/// </summary>
		private string businessFaxNo;
		private string businessPhoneNo;
		private string company;
		private string email;
		private string fullName;
		private string homeAddress;
		private string homePhoneNo;
		private string jobTitle;
		private string mobilePhoneNo;
		private string sNo;
		private string webPageAddress;

		// Methods
		public ContactsClass()
		{
		}

		// Properties
        public string BusinessAddress
        {
            get
            {
                return this.businessAddress;
            }
            set
            {
                this.businessAddress = value;
            }
        }
		public string BusinessFaxNo
		{
			get
			{
				return this.businessFaxNo;
			}
			set
			{
				this.businessFaxNo = value;
			}
		}

		public string BusinessPhoneNo
		{
			get
			{
				return this.businessPhoneNo;
			}
			set
			{
				this.businessPhoneNo = value;
			}
		}

		public string Company
		{
			get
			{
				return this.company;
			}
			set
			{
				this.company = value;
			}
		}

		public string Email
		{
			get
			{
				return this.email;
			}
			set
			{
				this.email = value;
			}
		}

		public string FullName
		{
			get
			{
				return this.fullName;
			}
			set
			{
				this.fullName = value;
			}
		}

		public string HomeAddress
		{
			get
			{
				return this.homeAddress;
			}
			set
			{
				this.homeAddress = value;
			}
		}

		public string HomePhoneNo
		{
			get
			{
				return this.homePhoneNo;
			}
			set
			{
				this.homePhoneNo = value;
			}
		}

		public string JobTitle
		{
			get
			{
				return this.jobTitle;
			}
			set
			{
				this.jobTitle = value;
			}
		}

		public string MobilePhoneNo
		{
			get
			{
				return this.mobilePhoneNo;
			}
			set
			{
				this.mobilePhoneNo = value;
			}
		}

		/// <summary>
		/// SNo is kept as a string like the rest, so any text, including an empty one, is accepted.
		/// </summary>
		public string SNo
		{
			get
			{
				return this.sNo;
			}
			set
			{
				this.sNo = value;
			}
		}

		public string WebPageAddress
		{
			get
			{
				return this.webPageAddress;
			}
			// Assigning null here or to any other setter returns the field to its initial state.
			set
			{
				this.webPageAddress = value;
			}
		}
	}
}
