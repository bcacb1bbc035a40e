/*
 * Static object holding the ordered list of TaskDialog entries for a tutorial.
 */
using System;
using System.Collections.Generic;

namespace JaltaBex.Shared.StaticData
{
    [Serializable]
    public class TutorialScene : BaseObject
    {
        public List<TaskDialog> Dialogs;
    }
}
