// Stand-in for Unity's UI module (UnityEngine.UI): an image is the name of its sprite, and a button
// is clicked by play/, which calls the handler that the scene file would wire to it.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component
	{
	}
}
