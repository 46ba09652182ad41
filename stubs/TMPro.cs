// Stand-in for TextMesh Pro: a text label.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : Component
	{
		public string text = string.Empty;
	}
}
