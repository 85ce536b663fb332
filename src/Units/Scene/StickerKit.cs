using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Marks a renderer that carries a vehicle's stickers. Its materials are the stickers' own, so
	/// MaterialsContainer leaves it out.
	/// </summary>
	public class StickerKit : MonoBehaviour
	{
	}
}
