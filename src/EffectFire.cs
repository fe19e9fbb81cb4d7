/*
 * Grows the object from zero scale at scaleSpd per 60 fps frame while fading its material's alpha
 * to zero over lifeFrame frames, then destroys it. With isGaranteeFinalSize set, one extra frame
 * shows the exact final size at zero alpha before destruction, so a long frame cannot skip that
 * pose.
 */
using UnityEngine;

public class EffectFire : MonoBehaviour
{
	
	private Vector3 baseScale = Vector3.one;


	public int lifeFrame = 30;
	private float currentLife = 0;
	private Color startCol;
	private float lifeFramef;
	public float scaleSpd = 0.1f;
	public bool isGaranteeFinalSize = false;

	private bool isFinealSize = false;
	// Use this for initialization
	void Start ()
	{
		// Frames become seconds at 60 fps: the default 30 frames last 0.5 seconds and end at 3
		// times baseScale with the default scaleSpd of 0.1.
		lifeFramef = lifeFrame / 60.0f;
		currentLife = 0;
		startCol = GetComponent<Renderer> ().material.color;
	}

	public void Update()
	{
		currentLife += Time.deltaTime;


		if(isGaranteeFinalSize == true)
		{
			if(currentLife < lifeFramef)
			{
				transform.localScale = baseScale * scaleSpd * currentLife * 60;
				
				Color col = startCol;
				col.a = startCol.a * (lifeFramef - currentLife) / lifeFramef;
				GetComponent<Renderer> ().material.color = col;
			}
			else if(isFinealSize == false)
			{
				isFinealSize = true;
				currentLife = lifeFramef;
				transform.localScale = baseScale * scaleSpd * currentLife * 60;
				
				Color col = startCol;
				col.a = startCol.a * (lifeFramef - currentLife) / lifeFramef;
				GetComponent<Renderer> ().material.color = col;
			}
			else 
			{
				Destroy (this.gameObject);
			}
		}
		else
		{
			if (currentLife < lifeFramef) {
				transform.localScale = baseScale * scaleSpd * currentLife * 60;
				
				Color col = startCol;
				col.a = startCol.a * (lifeFramef - currentLife) / lifeFramef;
				GetComponent<Renderer> ().material.color = col;
			} else {
				Destroy (this.gameObject);
			}
		}
	}

}
