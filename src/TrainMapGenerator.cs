/*
 * Builds the map ahead of the train. Update keeps decoration blocks spawned up to 10 units above
 * the train, and coroutines spawn attack objects on timers. Each row puts one block on the left at
 * x -5 and one on the right at x 2 at the same height, and mapHeight advances by the right block's
 * height only. StartGenerateMap starts five spawner loops one after another, and each loop runs
 * forever.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TrainMapGenerator : GALSAROSingletonMonoBehaviour<TrainMapGenerator> {
	public List<GameObject> listMapDecoRandomers;
	public List<GameObject> listAttackObject;
	private float mapHeight = -3f;
	float currentHeight;

	Transform trainTransform;

	float curBunker1;
	float curBunker2;
	float curBunkerCannon;
	float curBunkerDouble;
	float curBunkerTrible;
	int typeIndex;

	private void Start()
	{
		trainTransform = TrainManager.Instance.Transform;
        StartCoroutine (StartGenerateMap());
	}

	private void Update()
	{
		currentHeight = trainTransform.localPosition.y;
        // Only one row is added per frame, so a large gap is filled over several frames.
        if (mapHeight < currentHeight + 10)
        {
            Vector3 leftGeneratorePosition = new Vector3(-5, mapHeight, 0);
            Vector3 rightGeneratorePosition = new Vector3(2, mapHeight, 0);
            CreateRandomDeco(leftGeneratorePosition);
            mapHeight += CreateRandomDeco(rightGeneratorePosition);
        }
	}
	float CreateRandomDeco(Vector3 position)
	{
		GameObject decoRandomer = listMapDecoRandomers[Random.Range(0,listMapDecoRandomers.Count)].Spawn(Transform , position);
		DecoRandomer dr = decoRandomer.GetComponent<DecoRandomer>();
		// The int Random.Range excludes its upper bound. So borderOnly is true half the time,
		// height is 3 to 5 and width is 1 to 3.
		dr.borderOnly = Random.Range(0,2) == 1; 
		dr.height = Random.Range(3,6);
		dr.width = Random.Range(1,4);
		dr.gridSize = Random.Range(1f, 2f);
		dr.tolerance = Random.Range(0.4f, 0.9f);
		dr.CreateDeco();
        dr.StartCoroutine(dr.CheckDestroy());
		// The returned height is rows times cell size: 4 rows at 1.5 give 6 units.
		return dr.height * dr.gridSize ;
    }

	public IEnumerator StartGenerateMap()
	{
        yield return new WaitForSeconds(1f);
		StartCoroutine(DoGeneraterMapObject(0 , 6));
        // Gaps are divided by the train's speed, so a faster train brings the later spawners in
        // sooner.
        yield return new WaitForSeconds(6f / TrainManager.Instance.speed);
		StartCoroutine(DoGeneraterMapObject(1 , 7));
        yield return new WaitForSeconds(6f / TrainManager.Instance.speed);
        StartCoroutine(DoGeneraterMapObject(2 , 8));
        yield return new WaitForSeconds(7f / TrainManager.Instance.speed);
        StartCoroutine(DoGeneraterMapObject(3 , 9));
        yield return new WaitForSeconds(8f / TrainManager.Instance.speed);
        StartCoroutine(DoGeneraterMapObject(4 , 10));
    }

	IEnumerator DoGeneraterMapObject(int index ,int timeInterval)
	{
		WaitForSeconds waitOneSecond = new WaitForSeconds(timeInterval);
		Debug.Log ("call here " + index);
		while (true) {
			yield return waitOneSecond;
            Vector3 position = new Vector3(index + 1.5f + Random.Range(-0.2f, 0.2f), trainTransform.position.y + 10, 0f);
			// Object index i spawns about i + 1.5 units from the centre on either side with equal
			// chance, 10 units above the train. Index 2 lands near x 3.5 or -3.5.
			position.x = Random.Range (0, 2) == 1 ? position.x : -position.x;
			listAttackObject [index].Spawn (Transform, position);
		}
	}

}
