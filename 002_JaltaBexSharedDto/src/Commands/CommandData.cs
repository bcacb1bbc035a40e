using System;

namespace JaltaBex.Shared.Dto.Commands
{
    /// <summary>
    /// One recorded command; Data holds its serialized arguments or null.
    /// </summary>
    [Serializable]
    public class CommandData
    {
        public DateTime Time;

        public CommandNames Name;

        public string Data;
    }
}
