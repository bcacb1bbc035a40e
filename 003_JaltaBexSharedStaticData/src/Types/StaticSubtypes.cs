using JaltaBex.Shared.StaticData.Extensions;

namespace JaltaBex.Shared.StaticData.Types
{
	/// <summary>
	/// перечень подтипов статик объектов(забивается автомтически во время десериализации описаний статик данных)
	/// </summary>
	public enum StaticSubtypes
	{
		//для определения типа НЕ используем перечисление! для этого в статику зашиты TAG-ы (указываются в сущности ObjectType в элементе Subtypes)
		//потом вам нужно вызвать одну из функций IsObjectTypeOf , IsObjectSubtypeOf, HasTag на ваш взгляд подходщих
		//и, да код меняется автоматически! НО значение в аттрибуте Name в сущности ObjectType не меняется! межно менять значение, но только для тегов!
		//незабываем добавить сойство с тегом в перечисление (соблюдая название enum ID тега)
		//мы это делаем потому что тэги не читаемы - в теги заложен порядок
		//перечисление нужно для удобства кода - и для решения многих проблем в коде
		//последующие объекты add to end

		Money,
		Start,
		AutoUpgrade,

		Item,

		All,

		Gold,    //тип для какогото из ресурсов

		Booster, //loul, неправильно, due old serverside code booster means all columns in disk jockey

		Match3Bonus, //doesnt use as type, but using

		Match3Life,

		/// <summary>
		/// Cgp has a value of its own, apart from the match-3 bonuses 9 to 13.
		/// </summary>
		Cgp = 14,

		Dynamite = 9,
		DynamiteBundle = 10,
		Bomb = 11,
		Barrel = 12,
		Spider = 13,

		/// <summary>
		/// The jump to 500 keeps these values apart from the lower range; later members count on
		/// from 500.
		/// </summary>
		Shovel = 500,

		Packs = 501,
		Boosters = 502,
		Seeds = 503,
		Bank = 504,
		Characters = 505,
		Grow = 506,
		Food = 507,

		Text = 508,
		Icon = 509,
		Interactive = 510,
		Quest = 511,
		Main = 512,
		AR = 513,

		Garden = 514,
		Match3 = 515,

		AlleyEnd = 516,
		HillEnd = 517,
		// Inventory tabs; the names are part of the locale keys "inventory_<name>_tab.title".
		ITEMS_TAB_CLASS_BRANCHES = 518,
		ITEMS_TAB_CLASS_SEEDS = 519,
		ITEMS_TAB_CLASS_SCISSORS = 520,
		ITEMS_TAB_CLASS_GARBAGE = 521,
		ITEMS_TAB_CLASS_OTHER = 522,
	}
}
