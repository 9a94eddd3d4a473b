/*
 * On activation, lists a copy of each current objective below objectiveSpot, one unit lower per
 * entry. On deactivation it destroys those copies and resets the offset. Confirming exits to the
 * lobby scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class PauseGuiWindow : GuiWindow
{
    public ObjectiveContainer objectivePrefab;
    public GameObject objectiveSpot;
    public List<ObjectiveContainer> tempObjList;

    private int lastAddedPosition;

	public override void OnActivate()
	{
		base.OnActivate();

        foreach (ObjectivesController.ObjectiveProgress objectiveProgress in ObjectivesController.GetObjectivesProgress())
        {
            // Entries stack downward, each 1 unit below the previous one.
            ObjectiveContainer tempObjContainer = Instantiate(
           objectivePrefab, 
           objectiveSpot.transform.position +
           new Vector3(0, -lastAddedPosition, 0),
           objectiveSpot.transform.rotation) 
           as ObjectiveContainer;

            tempObjList.Add(tempObjContainer);
        
            tempObjContainer.transform.parent = objectiveSpot.transform;
            // Copies the icon mesh and counter text from each objective's live container, so the
            // list is a snapshot taken when the pause opens.
            tempObjContainer.icon.mesh = objectiveProgress.objectiveContainer.icon.mesh;
            tempObjContainer.counter.text = objectiveProgress.objectiveContainer.counter.text;
            tempObjContainer.description.text = objectiveProgress.groupType.description.Text;

            lastAddedPosition += 1;
        }
	}

	public override void OnDeactivate()
	{
		base.OnDeactivate();

        foreach (ObjectiveContainer objContainer in tempObjList)
        {
            Destroy(objContainer.gameObject);
        }

        tempObjList.Clear();

        // Resets the offset so the next pause starts the list at objectiveSpot again.
        lastAddedPosition = 0;
	}

    public void OnConfrimYesButtonClick()
    {
        AudioSourceController.FadeOutMusic();
        // isPaused is a static flag that keeps its value across scene loads, so it is cleared
        // before the lobby loads.
        GameStatesController.isPaused = false;
        LoadingController.LoadScene("lobby");
    }
}
