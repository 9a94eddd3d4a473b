/*
 * Static state kept between scenes; TaskContainer clears currentParcel and fills
 * lastTasksInContract before loading a contract scene.
 */
using System.Collections.Generic;

public static class StageController
{
	public static ParcelAsset currentParcel;
	public static int currentParcelId;
	public static int currentParcelLevel;
	public static List<TaskAsset> lastTasksInContract = new List<TaskAsset>();
	public static int finishedParcelType = -1;
}
