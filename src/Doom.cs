using UnityEngine;

public class Doom : MonoBehaviour 
{
		public Texture hit;
		public Texture stand;
		public Texture floating;
		public int active;
		
		int world = -5;
		int hp = 100;
		
		public void ReduceHP(int amount) 
		{
			// Damage is ignored while the renderer is disabled.
			if(this.renderer.enabled) 
			{
					hp -= amount;
					// Strictly below zero: a 100 hit leaves hp at 0 and the object alive.
					if(hp < 0)
					{
						Destroy(this.gameObject);
					}
			}
		}
		
		void Start() {}
		void QuickUpdate() {}
}
