/*
 * Holds event data set up in the inspector. Per Option, chances, resultFlavourText and outcomes
 * are parallel arrays indexed by the rolled outcome, and each outcome pairs effect kinds with
 * amounts index by index. DeActivate hands closing to EventHandler.
 */
using System;
using UnityEngine;

[Serializable]
public class Event
{
    public string eventName;		// The events name in the inspector

    public bool takesRandomUnit;
    [TextArea(3, 4)]
    public string flavourText;
    public Option[] options;



    private Unit activeUnit;

	public bool Activate ()
    {
        return true;
    }
    public void DeActivate() {
        EventHandler.instance.DeactiveEvent();
    }

    [Serializable]
    public class Option {
        public string optionText;
		public bool needsUnitAssinging;

        public float[] chances;
        [TextArea(3, 4)]
        public string[] resultFlavourText;
        public outcome[] outcomes;

        [Serializable]
        public class outcome{
            [SerializeField]
            public Enums.EventOutcomes[] outcomes;
            [SerializeField]
            public int[] amount;
        }

    }

}
