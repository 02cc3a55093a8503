/*
 * Shared holder, created on first use, for two waypoint lists and the current wave. getModel
 * builds it once, and clearAllData empties both lists but leaves wave as it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataModel {
	public List<WayPoint> wayPointsPath1 = new List<WayPoint> ();
	public List<WayPoint> wayPointsPath2 = new List<WayPoint> ();

	public Wave wave;	
	
	private static DataModel sharedDataModel = null;
	
	public static DataModel getModel(){
		if(sharedDataModel == null){
			sharedDataModel = new DataModel();
			sharedDataModel.init();
		}
		
		return sharedDataModel;
	}
	
	private void init(){

		
	}
	
	public void clearAllData(){
		wayPointsPath1.Clear ();
		wayPointsPath2.Clear ();
	}
}
