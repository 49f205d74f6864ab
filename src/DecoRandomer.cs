/*
 * Fills a width by height grid with randomly chosen decoration prefabs, each shifted by up to
 * tolerance around its cell, and later recycles itself. CreateDeco sets mTransform, so it must run
 * before Clear. With borderOnly set, inner cells are skipped: a 3 by 4 grid keeps 10 of its 12
 * cells.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DecoRandomer : MonoBehaviour {


	public int width;
	public int height;
	public float tolerance;
	public float gridSize;
	public List<GameObject> listDecoes;
	public bool borderOnly;

	Transform mTransform;
	bool isAutoDestroy;

	void Start () {
	}

	public void CreateDeco()
	{
		mTransform = transform;

		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				if(borderOnly && x > 0 && x < width-1 && y > 0 && y < height - 1)
				{
					continue;
				}

				GameObject decoGO = Instantiate (listDecoes[Random.Range(0,listDecoes.Count)],mTransform);
				SingleRandomDeco sr = decoGO.GetComponent<SingleRandomDeco>();
				if (sr != null) {
					sr.StartCreate ();
					// The random-sprite component runs once and is then removed, so the spawned
					// decoration keeps its look.
					DestroyImmediate (sr);
                }

				Transform childT = decoGO.transform;
				childT.localPosition = new Vector3 (x * gridSize + Random.Range (-tolerance, tolerance), y * gridSize + Random.Range (-tolerance, tolerance), 0f);
			}
		}
	}

    public IEnumerator CheckDestroy()
    {
        // The wait is this distance divided by 0.3. A block 6 units tall whose base is level with
        // the camera waits (6 + 5) / 0.3, about 36.7 seconds.
        float checkPosition = height * gridSize - Camera.main.transform.position.y + transform.position.y + 5f;
        WaitForSeconds waitCheck = new WaitForSeconds(checkPosition / 0.3f);
        yield return waitCheck;
        gameObject.Recycle();
    }

    public void Clear()
	{
		for (int i = 0 , i_max = mTransform.childCount; i < i_max; i++) {
			// Always removes child 0, because destroying at once shifts the remaining children
			// down. The count is read once before the loop.
			GameObject.DestroyImmediate (mTransform.GetChild (0).gameObject);
		}
	}
}
