/*
 * Lazily creates one TypeImpl on first read of Instance and returns it typed as TypeBase, one per
 * generic pairing.
 */
using UnityEngine;

public abstract class AbstractSingleton<TypeBase, TypeImpl> where TypeImpl : TypeBase, new() where TypeBase : class
{   	
	private static TypeBase instance;

	public static TypeBase Instance
	{
		get
		{
			if (instance == null)
				instance = new TypeImpl ();
			return instance;
		}
	}

	public virtual string SingletonName
	{
		get
		{
			return GetType().ToString();
		}
	}
}
