// Stand-in for NGUI's UITexture: holds the texture it would draw; nothing is drawn.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}
