/*
 * Holds a booster amount as an absolute part and a relative part, and formats whichever part is
 * larger.
 */
using System;

namespace JaltaBex.Shared.Bl
{
    public class BoosterValue
    {
        /// <summary>
        /// Only the part that matches the static ValueType gets the value; the other part is set to
        /// 0.
        /// </summary>
        internal BoosterValue(StaticData.Booster booster)
        {
            Absolute = booster.ValueType == StaticData.BoosterValueType.Absolute ? booster.Value : 0;
            Relative = booster.ValueType == StaticData.BoosterValueType.Relative ? booster.Value : 0;
        }

        public BoosterValue(float absolute, float relative)
        {
            Absolute = absolute;
            Relative = relative;
        }

        

        public float Absolute { get; internal set; }
        public float Relative { get; internal set; }
        public override string ToString()
        {
            // When the two parts are equal, for example both 0, the absolute value is printed
            // without a percent sign.
            if (Absolute >= Relative)
                return Absolute.ToString();
            else
                return Relative + "%";
        }
        public string ToStringMin()
        {
            if (Absolute >= Relative)
            {
                // The absolute value is multiplied by 60 and shown with at most one decimal digit,
                // so 1.5 gives "90" and 0.01 gives "0.6".
                return String.Format("{0:0.#}",Absolute*60);
            }
            else
                return Relative + "%";
        }
    } 
}
