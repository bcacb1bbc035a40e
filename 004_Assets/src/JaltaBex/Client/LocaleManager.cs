/*
 * Resolves display text by label from two tables: static locale strings, checked first, and
 * default strings as the fallback. Both tables store lowercased keys, and lookups lowercase the
 * label, so matching ignores case. The static initializer creates the shared instance used by
 * InstanceGetString.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using JaltaBex.Shared.StaticData;

namespace JaltaBex.Client
{
	public class LocaleManager
	{
		private static LocaleManager _instance = new LocaleManager ();
		private SystemLanguage _language = SystemLanguage.English;

		private Dictionary<string, string> _staticLocales = new Dictionary<string, string> ();
		private Dictionary<string, string> _defaultLocales = new Dictionary<string, string> ();

		public LocaleManager ()
		{
			// Only the first constructed object becomes the shared instance; later ones leave it
			// unchanged.
			if (_instance == null)
			{
				_instance = this;
			}
		}

	    public SystemLanguage language
	    {
	        get
	        {
	            return _language;
	        }
	    }

	    public List<string> DefaultLocaleKeys
	    {
	        get { return _defaultLocales.Keys.ToList(); }
	    }

	    public static LocaleManager instance
		{
			get{ 
				return _instance;
			}
		}

		void ClearDefaultLocale()
		{
			_language = SystemLanguage.English;
			_defaultLocales = null;
		}

		public void SetDefaultLocale(SystemLanguage language, Dictionary<string, string> data)
		{
			ClearDefaultLocale ();

			_language = language;

			// ToDictionary throws if two keys differ only in case, such as "Ok" and "OK".
			_defaultLocales = data.ToDictionary(k => k.Key.ToLower(), v => v.Value);
		}

		void ClearStaticData()
		{
			_language = SystemLanguage.English;
			_staticLocales = null;
		}

		public void SetStaticData(Locale data)
		{
			ClearStaticData ();

			// This overwrites any language set by SetDefaultLocale.
			_language = (SystemLanguage)data.Language;
			_staticLocales = data.Strings.ToDictionary(k => k.Key.ToLower(), v => v.Value);
		}

		public string GetString(string label)
		{
			label = label.ToLower ();
			string ret = "empty";

			if (_staticLocales.ContainsKey (label))
			{
				ret = _staticLocales [label];
			}
			else if (_defaultLocales.ContainsKey (label))
			{
				ret = _defaultLocales [label];
			}
			else
			{
				Debug.LogError ("LocaleManager | label " + label + "doesn't exists");
				// The lowercased label is returned, so "Menu_Title" comes back as "menu_title".
				ret = label;
			}

			// A label mapped to an empty string also falls back to the lowercased label.
			if (ret == string.Empty)
			{
				ret = label;
			}

			return ret;
		}

		public void Clear()
		{
			ClearDefaultLocale ();
			ClearStaticData ();
		}
		public static string InstanceGetString(string label)
		{
			return _instance.GetString (label);
		}
	}
}
