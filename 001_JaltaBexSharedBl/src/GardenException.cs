/*
 * An exception that carries the number of the garden slot involved.
 */
using System;

namespace JaltaBex.Shared.Bl
{
    public class GardenException : Exception
    {
        public int SlotNumber { get; set; }

        public GardenException(int slotNumber)
        {
            SlotNumber = slotNumber;
             
        }

        public GardenException(string message, int slotNumber)
            : base(message)
        {
            SlotNumber = slotNumber;
            
        }

        public override string ToString()
        {
            // Produces "SlotNumber=3 " followed by the base exception text.
            return string.Format("SlotNumber={0} ",SlotNumber) + base.ToString();
        }

    }
}
