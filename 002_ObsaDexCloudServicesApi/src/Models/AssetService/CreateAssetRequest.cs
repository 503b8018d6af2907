using System;
using System.Globalization;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObsaDex.CloudServices.Api.Models.AssetService
{
	[DataContract]
	public class CreateAssetRequest
	{
		[DataMember(Name = "CollectionName")] public string CollectionName { get; set; }

		[DataMember(Name = "Name")] public string Name { get; set; }

		[DataMember(Name = "IsTextContent")] public bool IsTextContent { get; set; }

		/// <summary>
		/// Dates go over the wire as MM/dd/yyyy strings, formatted with the invariant culture
		/// so the separator is always a slash.
		/// </summary>
		[DataMember(Name = "Start")]
		public string Start
		{
			get { return string.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yyyy}", StartDate); }
			// Parses with the invariant culture, and null or unparsable text throws.
			set { this.StartDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }
		}

		[DataMember(Name = "End")]
		public string End
		{
			get { return string.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yyyy}", EndDate); }
			set { this.EndDate = DateTime.Parse(value, CultureInfo.InvariantCulture); }
		}

		/// <summary>
		/// Set these; Start and End are only their string forms.
		/// </summary>
		[IgnoreDataMember]
		public DateTime StartDate { get; set; }
		[IgnoreDataMember]
		public DateTime EndDate { get; set; }
		[DataMember(Name = "Content")]
		public string Content { get; set; }
	}
}
