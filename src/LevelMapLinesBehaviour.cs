using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelMapLinesBehaviour : MonoBehaviour
{
    public Material _disabledMaterial;

    public Material _enabledMaterial;

    public float _enabledWidth = 15;

    public float _disabledWidth = 20;

    public void SetupLines(List<LevelMapSetting> settings)
    {
        // calculate width based off screenwidth, while 1280 width is the baseline
        float enabledWidth = Screen.width / 1280.0f * _enabledWidth;
        float disabledWidth = Screen.width / 1280.0f * _disabledWidth;
		
        List<LevelNodeBehaviour> drawingNodes = new List<LevelNodeBehaviour>();

        foreach (var node in FindObjectsOfType(typeof(LevelNodeBehaviour)))
        {
            drawingNodes.Add((LevelNodeBehaviour) node);
        }

        // iterate the levelNode in question
	    foreach (var levelNode in drawingNodes)
	    {
	        Vector3 origin = levelNode.gameObject.transform.position;

	        foreach (var setting in levelNode._levelInfos)
	        {
	            foreach (var neededLevel in setting.Value._neededLevels)
	            {
	                var levelSetting = settings.First(x => x._id == neededLevel);

                    // level is needed for current placement of node, make the lines from here on
                    LevelNodeBehaviour target = drawingNodes.FirstOrDefault(x => x._levelInfos.ContainsKey(neededLevel));
                    if (target == null) continue; // no node on the map for that level: no line to it

                    var targetPoint = target.gameObject.transform.position;

	                if (levelSetting._state == LevelMapSettingState.DONE)
	                {
	                    // level done, draw the full line
	                    VectorLine vectorLine = new VectorLine("donebla", new Vector3[]
	                    {
	                        origin,
	                        targetPoint
	                    }, _enabledMaterial, enabledWidth);

                        vectorLine.Draw3D();
	                }
	                else
	                {
	                    // level not done, draw dashed line (texture scale)
	                    VectorLine vectorLine = new VectorLine("notdone", new Vector3[]
	                    {
	                        origin,
	                        targetPoint
	                    }, _disabledMaterial, disabledWidth);

	                    vectorLine.SetTextureScale(1.0f);
	                    
	                    vectorLine.Draw3D();
	                }
	            }
	        }
	    }
	}
}
