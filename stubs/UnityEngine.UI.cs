// Stand-in for Unity's UI library (UnityEngine.UI): the Text label and the Button's interactable flag.
namespace UnityEngine.UI {

	public class Text : Component { public string text = ""; }

	public class Button : Component { public bool interactable = true; }
}
