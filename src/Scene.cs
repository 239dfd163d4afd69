/*
 * Holds one scene's ambient light, skybox and a JSON snapshot of its entities. Start pushes
 * ambient and skybox into RenderSettings. Save copies the live settings back and serializes the
 * entities under the root object. Scenes.LoadScene reads entitiesList when a scene has no saved
 * snapshot of its own.
 */
using UnityEngine;

public class Scene : MonoBehaviour {

    public Color ambient;
    public Material skybox;
    public string entitiesList;

    // singleton
    public static Scene instance;

    void Awake() {
        instance = this;
    }

    void Start() {
        RenderSettings.ambientLight = ambient;
        RenderSettings.skybox = skybox;
    }

    public void Save() {
        ambient = RenderSettings.ambientLight;
        skybox = RenderSettings.skybox;
        entitiesList = SerializeSceneEntities();
    }

    public string SerializeSceneEntities() {
        JSONObject jsonEntities = new JSONObject(JSONObject.Type.ARRAY); 
        GameObject[] list = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        GameObject root = null;
        foreach (GameObject go in list) {
            // Only a top-level object named exactly "Entities" qualifies; if several exist, the
            // last one found wins.
            if (!go.transform.parent && !go.name.Contains("Test") && go.name == "Entities") {
                root = go;
            }
        }
        if (root) {
            // Without includeInactive, entities on inactive objects are left out of the snapshot.
            Entity[] entities = root.transform.GetComponentsInChildren<Entity>();
            foreach(Entity entity in entities) {
                jsonEntities.Add(entity.Serialize("scene", true));
            }
            return jsonEntities.print();
        } else {
            // No root gives an empty string rather than an empty JSON array.
            return string.Empty;
        }
    }

}
