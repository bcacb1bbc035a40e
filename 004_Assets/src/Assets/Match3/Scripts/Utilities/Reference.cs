/*
 * A plain data holder for a name, an id and a level, all set through the constructor and writable
 * afterwards.
 */
using UnityEngine;
using System.Xml.Serialization;
using Newtonsoft.Json;
using DG.Tweening;
using DG.Tweening.Core;
using Newtonsoft.Json.Serialization;

namespace Assets.Match3.Scripts.Utilities {
	class Reference {
		public string name;
		public int id;
		public int level;

		public Reference(string name, int id, int level) {
			this.name = name;
			this.id = id;
			this.level = level;
		}
	}
}
