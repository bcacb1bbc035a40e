/*
 * Base class for client object managers that carry an id, a type and a subtype list. Static data
 * sets the id after resetting the id and type to placeholder strings, and Clear restores those
 * placeholders.
 */
using System.Collections.Generic;

using JaltaBex.Shared.StaticData;

namespace JaltaBex.Client
{
	public class
	BaseObjectManager
	{
		protected string _id;
		protected string _type;
		protected List<string> _subtypes = new List<string> ();

		public BaseObjectManager(){}

		public BaseObjectManager(string id)
		{
			_id = id;
		}

		public BaseObjectManager(string id, string type)
		{
			_id = id;
			_type = type;
		}

		public string id
		{
			get{ return _id; }
		}

		public string type
		{
			get{ return _type; }
		}

		public List< string > subtypes
		{
			// Returns the stored list itself, so a caller's edits change this object.
			get{ return _subtypes; }
		}

		void clearStaticData()
		{
			_id = "no_id_s";
			_type = "no_type_s";
		}

		public virtual void SetStaticData(BaseObject data)
		{
			// The type is left at its placeholder; only the id comes from the data.
			clearStaticData ();

			_id = data.Id;
		}

		void clearDynamicData()
		{

		}

		public virtual void SetDynamicData()
		{
			clearDynamicData ();
		}

		public virtual void
		Clear()
		{
			clearStaticData ();
			clearDynamicData ();
		}
	}
}
