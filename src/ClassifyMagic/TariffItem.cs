using System.Collections.Generic;

namespace ClassifyMagic
{
	/// <summary>
	/// One element of the ImportPolicies.JSON list; Id is its position in the list.
	/// </summary>
	public class TariffItem
	{
		public int Id {get;set;}
		public string[] Titles {get;set;}
		public string English {get;set;}="";
		public string Notes {get;set;}="";
		/// <summary>
		/// The full details as HTML: every title, the English text and the whole notes.
		/// </summary>
		public string BuildDetails()
		{
			List<string> lines=new List<string>(Titles);
			lines.Add(English);
			lines.Add(Notes);
			return string.Join("<br/>",lines);
		}
	}
}
