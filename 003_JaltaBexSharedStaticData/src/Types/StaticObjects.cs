using JaltaBex.Shared.StaticData.Extensions;

namespace JaltaBex.Shared.StaticData.Types
{
	/// <summary>
	/// перечень статик объектов которые обязательно должны присутствовать в статике, обращение к ним происходит по явному указанию ID
	/// Если описат объект обязательный - я должен указать в этом пречислении
	/// По этим же значениям заполняется таблица в базе данных
	/// </summary>
	public enum StaticObjects
	{
        //да, в этом перечислении в описан 1 объект - это просто плохой код норм код будет когда этот объект исчезнет вместе с деревом
        Tree = 0,
        //Ресурсы
        Gold,
		/// <summary>
		/// Members are converted with ToString and used as ids, so names must match the data
		/// exactly.
		/// </summary>
		Cp,
		Stars,
		Seeds,

		/// <summary>
		/// The numeric values follow declaration order, so append new members at the end.
		/// </summary>
		Goose_1,

		pack_life
    }
}
