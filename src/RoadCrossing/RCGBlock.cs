/*
 * Gives a block its reactions when a collider tagged touchTargetTag enters: named messages from
 * touchFunctions, a hit animation, a hit sound and, for removable blocks, removal after a set
 * number of touches. Removal destroys the object when parentPool is empty, and otherwise despawns
 * it into that PoolManager pool. OnSpawned resets the touch count when a pooled copy is reused,
 * and may start TimedDespawn to remove the block after lifespan seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RoadCrossing.Types;
using PathologicalGames;

namespace RoadCrossing
{
	public class RCGBlock : MonoBehaviour {

		public string touchTargetTag = "Player";
		public TouchFunction[] touchFunctions;
		public int removeAfterTouches;
		int touchCount;
		internal bool isRemovable;
		public AnimationClip hitAnimation;
		public AudioClip soundHit;
		public string soundSourceTag = "GameController";
		public Transform deathEffect;
		public string parentPool=string.Empty;
		public float lifespan;

		void Start() {
			if(removeAfterTouches > 0)
			{
				isRemovable = true;
			}	
		}

		void OnTriggerEnter (Collider other) {
			if(other.tag == touchTargetTag)
			{
				foreach (TouchFunction touchFunction in touchFunctions)
				{
					if(touchFunction.functionName != string.Empty)
					{
						// A tag of "TouchTarget" sends the message to the touching object with
						// this block's transform. Any other non-empty tag sends functionParameter
						// to the first object found with that tag, and an empty name or tag sends
						// nothing.
						if(touchFunction.targetTag == "TouchTarget")
						{
							other.SendMessage(touchFunction.functionName, transform);
						}
						else if(touchFunction.targetTag != string.Empty)
						{
							GameObject.FindGameObjectWithTag(touchFunction.targetTag).SendMessage(touchFunction.functionName, touchFunction.functionParameter);
						}
					}		
				}

				if(GetComponent<Animation>() && hitAnimation)
				{
					GetComponent<Animation>().Stop();
					GetComponent<Animation>().Play(hitAnimation.name);
				}

				if(isRemovable)
				{
					touchCount++;
					// With removeAfterTouches set to 3, the third touch removes the block, and the
					// hit sound below still plays on that touch.
					if(touchCount >= removeAfterTouches)
					{
						if(deathEffect)
						{
							Instantiate(deathEffect, transform.position, Quaternion.identity);
						}
         
						if (parentPool == null || parentPool == string.Empty)
                        {
                            Destroy(gameObject); 
                        }
                        else
                        {
                            // The pool named by parentPool has to be registered in
                            // PoolManager.Pools for this despawn.
                            PoolManager.Pools[parentPool].Despawn(transform);
                        }
					}
				}

				if(soundSourceTag != string.Empty && soundHit)
				{
					GameObject.FindGameObjectWithTag(soundSourceTag).GetComponent<AudioSource>().PlayOneShot(soundHit);
				}
			}
		}

		public IEnumerator TimedDespawn()
		{
			yield return new WaitForSeconds(lifespan);
			
			if (parentPool == null || parentPool == string.Empty)
            {
				
                Destroy(gameObject); 
            }
            else
            {
                PoolManager.Pools[parentPool].Despawn(transform);
            }
		  }
		 
		  public void OnSpawned()
		  {
			touchCount = 0;
			if(removeAfterTouches > 0)
			{
				isRemovable = true;
			}
			// Pooled or not, only a removable block with a lifespan times out; TimedDespawn picks
			// destroy or despawn.
			if (isRemovable && lifespan > 0)
			{
				StartCoroutine(TimedDespawn());
			}
		  }
	}
}
