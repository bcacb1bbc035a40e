/*
 * Plain holder for a numeric language code and a label-to-text table.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JaltaBex.Client
{
	public class LocaleData
	{
		public LocaleData ()
		{
		}

		public int Language { get; set; }
		public Dictionary<string, string> Strings { get; set; }
	}
}
