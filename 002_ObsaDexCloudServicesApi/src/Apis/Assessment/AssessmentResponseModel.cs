/*
 * Assessment details returned by the get call. It can also be seeded locally from a creation
 * result.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ObsaDex.CloudServices.Api.Apis.Assessment
{
	public class AssessmentResponseModel
	{
		public System.Uri EditUrl { get; set; }
		public System.Uri ResultsUrl { get; set; }
		public DateTime? CreateDate { get; set; }
		public bool HasBeenPublished { get; set; }
		public string Id { get; set; }
		public string Title { get; set; }
		/// <summary>
		/// Questions grouped by integer key; this stays null when built from a creation result.
		/// </summary>
		public Dictionary<int, List<AssessmentQuestion>> QuestionSets { get; set; }

		public AssessmentResponseModel() { }

		/// <summary>
		/// Copies Id and both URLs from the creation result. CreateDate is stamped with the local
		/// UTC time rather than a server value, and Title is left null.
		/// </summary>
		public AssessmentResponseModel(CreateAssessmentResponseModel result)
		{
			Id = result.Id;
			HasBeenPublished = false;
			CreateDate = DateTime.UtcNow;
			EditUrl = result.EditUrl;
			ResultsUrl = result.ResultsUrl;
		}
	}
}
