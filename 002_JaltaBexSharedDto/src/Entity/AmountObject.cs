using System;

namespace JaltaBex.Shared.Dto.Entity
{
    /// <summary>
    /// An amount of one static object, referenced by its id.
    /// </summary>
    [Serializable]
    public class AmountObject
    {
        public string ObjectId;

        public float Amount;

        public AmountObject Clone()
        {
            return new AmountObject {ObjectId = ObjectId, Amount = Amount};
        }
    }
}
