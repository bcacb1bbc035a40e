using JaltaBex.Shared.StaticData;

namespace JaltaBex.Shared.StaticData.Types
{
	/// <summary>
	/// Values have gaps, for example 2 and 5 to 8 are unused, so never assume a continuous range.
	/// </summary>
	public enum StaticTypes
	{
		//все описания в ObjectType.cs в сущности

		/// <summary>
		/// resourses - ресурсы(монеты, кристаллы)
		/// </summary>
		Resource = 0,

		//store
		/// <summary>
		/// магазинные пакеты(пакеты семечек, монет, кристаллов)
		/// </summary>
		ShopPack = 1,

		/// <summary>
		/// /не используется!
		/// </summary>
		Match3Bonus = 3,

		/// <summary>
		/// не используется!
		/// </summary>
		Pack = 4,

		/// <summary>
		/// Booster is 9 here, which is separate from StaticSubtypes.Booster.
		/// </summary>
		Booster = 9,

		/// <summary>
		/// описания покупок в инаппе
		/// </summary>
		Inapp = 10,

		//Studio
		/// <summary>
		/// тип для tip - езда на вефиоги? что это?
		/// </summary>
		Tip = 14,

		/// <summary>
		/// park - парк
		/// </summary>
		Park = 15,

		/// <summary>
		/// garden - сад(?)
		/// </summary>
		Garden = 16,

		/// <summary>
		/// не используется!!
		/// </summary>
		Plant = 17,

		/// <summary>
		/// продавец(ака ранр)
		/// </summary>
		Gardener = 18,

		Card = 19,
		Album = 20,
		Emotion = 21,

		TutorialScene = 22
	}
}
