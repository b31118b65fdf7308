// Stand-in for Digital Ruby's ThunderAndLightning: the editable list of objects a path bolt follows.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRuby.ThunderAndLightning
{
    [System.Serializable]
    public class ReorderableList_GameObject
    {
        public List<GameObject> List;
    }
}
