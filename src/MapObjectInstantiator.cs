using UnityEngine;

namespace RENRELOR
{
	public class MapObject
	{
		[SerializeField] 
		private string[] path;
		
		[MapSelector]
		[SerializeField] 
		private int mapId = -1;

		/// <summary>
		/// Matches only the exact map id. The default of -1 matches a request for -1.
		/// </summary>
		public bool Check(int mapId)
		{
			return this.mapId == mapId;
		}

		/// <summary>
		/// Spawns nothing. Calling it has no effect.
		/// </summary>
		public void Instantiate(Transform parent)
		{
			
		}
	}
	
	public class MapObjectInstantiator : MonoBehaviour
	{

		// Use this for initialization
		void Start()
		{
		}
		
		// Update is called once per frame
		void Update()
		{
		}
	}
}
