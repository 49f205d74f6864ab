using UnityEngine;

/// <summary>
/// Singleton whose Start and ShowPauseMenu have empty bodies.
/// </summary>
public class AidGameManager : GALSAROSingletonMonoBehaviour<AidGameManager>
{

	// Use this for initialization
	void Start ()
	{
	}
	
    public void ShowPauseMenu()
    {
    }
}
