/*
 * Keeps a static reference to itself so other code can reach the saloon scene. Awake instantiates
 * the SaloonScene prefab, keeps its SaloonBaseScene component, and creates a "Procedure Manager"
 * object carrying a SaloonLoadProcedureManager. The most recent Awake replaces the stored
 * instance, and OnDestroy clears it.
 */
using UnityEngine;

/// <summary>
/// Singleton used to access SaloonBaseScene
/// Using like "SaloonSceneManager.GetSaloonSceneController()"
/// </summary>
public class SaloonSceneManager : MonoBehaviour {
    private SaloonBaseScene saloonBaseScene;

    private static SaloonSceneManager instance = null;

    // Use this for initialization
    void Awake() {
        
        instance = this;
        
        GameObject go = Instantiate(Resources.Load("Saloon/SaloonScene")) as GameObject;
        saloonBaseScene = go.GetComponent<SaloonBaseScene>();

        GameObject loadProcedureLoader = new GameObject("Procedure Manager");
        loadProcedureLoader.AddComponent<SaloonLoadProcedureManager>();
    }

    void OnDestroy() {
        instance = null;
    }

    /// <summary>
    /// Returns null when no manager is alive, for example before Awake has run or after OnDestroy.
    /// </summary>
    public static SaloonBaseScene GetSaloonSceneController() {
        if (instance == null) {
            return null;
        }
        return instance.saloonBaseScene;
    }
}
