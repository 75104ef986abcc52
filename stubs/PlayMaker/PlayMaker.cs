// Stand-in for the PlayMaker add-on (not to be had here): its global variables, as the game's scripts read
// them, and the types they name. The host adds the globals that the editor would hold; emptying the scene
// clears them.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmBool
    {
        public string Name { get; set; }
        public bool Value { get; set; }
    }

    public class FsmVariables
    {
        readonly Dictionary<string, FsmBool> _bools = new Dictionary<string, FsmBool>();

        public static FsmVariables GlobalVariables { get; private set; } = new FsmVariables();

        static FsmVariables()
        {
            Engine.SceneEmptied += () => GlobalVariables = new FsmVariables();
        }

        public bool Contains(string name) => _bools.ContainsKey(name);

        public FsmBool GetFsmBool(string name) => _bools[name];

        // The host's part: what the editor's global variables window holds.
        public FsmBool AddFsmBool(string name, bool value) => _bools[name] = new FsmBool { Name = name, Value = value };
    }
}

public class PlayMakerFSM : MonoBehaviour
{
}

public class PlayMakerGlobals : Object
{
}
