/*
 * Spawns enemyPrefab here, with an optional effect, each time an energy counter filled at
 * generateEnergyRegen per second passes generateEnergy. With a positive maxEnemyNum, each spawn
 * takes a free slot in enemys, and spawns are skipped while every slot holds a live enemy. With
 * zero or less, spawning is unlimited and not tracked.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour
{
	public GameObject enemyPrefab;
	public GameObject spawnEffectPrefab;
	public GameObject[] enemys;
	public int maxEnemyNum = 5;
	public float generateEnergy = 10f;
	public float generateEnergyRegen = 1f;
	private float curGenerateEnergy = 0;

	// Use this for initialization
	void Start ()
	{
		enemys = new GameObject[maxEnemyNum];

	}
	
	// Update is called once per frame
	void Update ()
	{

		curGenerateEnergy += generateEnergyRegen * Time.deltaTime;
		if (curGenerateEnergy > generateEnergy)
		{
			// Subtracting keeps the surplus: with the defaults of 10 and 1, a spawn is tried about
			// every 10 seconds, even when it gets skipped.
			curGenerateEnergy -= generateEnergy;

			if (maxEnemyNum > 0)
			{
				int pos = checkEnemyMax ();
				if (pos > -1)
				{
					if (enemyPrefab)
						enemys [pos] = Instantiate (enemyPrefab, transform.position, Quaternion.identity);
					if (spawnEffectPrefab)
						Instantiate (spawnEffectPrefab, transform.position, Quaternion.identity);

				}
			}
			else
			{
				if (enemyPrefab)
					Instantiate (enemyPrefab, transform.position, Quaternion.identity);
				if (spawnEffectPrefab)
					Instantiate (spawnEffectPrefab, transform.position, Quaternion.identity);
			}
		}
	
	}

	//エネミーティビできる用に空きがあるか確認
	private int checkEnemyMax()
	{
		int pos = -1;
		for (int i = 0; i < maxEnemyNum; i++)
		{
			// In Unity a destroyed enemy compares equal to null, so its slot becomes free again.
			if (enemys [i] == null)
			{
				pos = i;
				break;
			}
		}
		return pos;
	}
}
