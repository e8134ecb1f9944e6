/*
 * Spawns a prefab at the world origin when its Toggle turns on and destroys it when the Toggle
 * turns off; each spawned object is renamed so the off branch can find it again by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocationSettingScript : MonoBehaviour
{
    public GameObject GridObjectPrefab;
    public GameObject TestChargeGridPrefab;

    public void GridToggleChanged()
    {
        if (GetComponent<Toggle>().isOn == true)
        {
            GameObject obj = Instantiate(GridObjectPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            obj.name = "GridObject";
        }
        else
        {
            // GameObject.Find returns a single active object with this name, so one toggle-off
            // removes at most one spawned object.
            Destroy(GameObject.Find("GridObject"));
        }
    }

    public void TesterToggleChanged()
    {
        if (GetComponent<Toggle>().isOn == true)
        {
            GameObject obj = Instantiate(TestChargeGridPrefab, new Vector3(0, 0, 0), Quaternion.identity);
            obj.name = "TestCharge";
        }
        else
        {
            Destroy(GameObject.Find("TestCharge"));
        }
    }
}
