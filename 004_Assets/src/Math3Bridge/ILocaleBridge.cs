using UnityEngine.Events;

namespace Math3Bridge
{
	/// <summary>
	/// The host game's localisation as the match-3 board sees it.
	/// </summary>
	public interface ILocaleBridge
	{
		string getLocale(string refference);
		void addLanguageListener(UnityAction languageListener);
		void removeLanguageListener(UnityAction languageListener);
	}
}
