/*
 * Keeps any Text, TextMeshProUGUI or TextMeshPro on the same GameObject filled with the localized
 * string for a key, and refreshes it on language change. Awake collects whichever components exist
 * and, if the shared locale controller exists, subscribes update and applies the text at once.
 * setReference swaps the key and reapplies it, and OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Math3Bridge;
using UnityEngine.Events;

namespace Assets.Match3.Scripts.Utilities {
	class LocaleManager : MonoBehaviour {

		private Text _textUI;
		private TextMeshProUGUI _textMeshProUI;
		private TextMeshPro _textMeshPro;
		private string _text;
		/// <summary>
		/// Lookup key passed to getLocale; set in the Inspector or through setReference.
		/// </summary>
		[SerializeField]
		private string reference;
		
		public void Awake() {
			_textUI = gameObject.GetComponent<Text>();
			_textMeshProUI = gameObject.GetComponent<TextMeshProUGUI>();
			_textMeshPro = gameObject.GetComponent<TextMeshPro>();
			if(Match3GameSingleton.localeController != null) {
				Match3GameSingleton.localeController.addLanguageListener(update);
				update();
			}
		}

		public void setReference(string reference) {
			this.reference = reference;
			update();
		}

		public string getReference() {
			return reference;
		}

		private void update () {
			_text = Match3GameSingleton.localeController.getLocale(reference);
			if(_textUI != null) {
				_textUI.text = _text;
			}
			if (_textMeshProUI != null) {
				_textMeshProUI.text = _text;
			}
			if (_textMeshPro != null) {
				_textMeshPro.text = _text;
			}
		}

		public void OnDestroy() {
			Match3GameSingleton.localeController.removeLanguageListener(update);
			_textUI = null;
			_textMeshProUI = null;
			_textMeshPro = null;
		}
	}
}
