/// <summary>
/// Loads the layout table of one chapter and groups its rows into SceneLayout objects keyed by
/// layout id. Each of these holds object placements by group id and then by object type. The
/// constructor does all the parsing, and GetMissionLayout only looks entries up. An unknown id logs
/// an error and returns null, and every lookup gets that result when the chapter's asset is
/// missing.
/// </summary>
public class MissionMapConfig {
    private ObjectLayout layout;
    private System.Collections.Generic.Dictionary<int, SceneLayout> missionLayoutList = new System.Collections.Generic.Dictionary<int, SceneLayout>();
    public MissionMapConfig(int chapterId) {
        ParseMissionMap(chapterId);
    }
    private void ParseMissionMap(int chapterId) {
        missionLayoutList.Clear();
        System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load("Xml/MissionMap_" + chapterId) as UnityEngine.TextAsset;
        // A missing asset leaves the map empty rather than throwing.
        if (asset == null) {
            UnityEngine.Debug.LogError("Do not found mission map named: MissionMap_" + chapterId);
            return;
        }
        doc.LoadXml(asset.text);
        System.Xml.XmlNodeList nodes = doc.SelectSingleNode("Data").ChildNodes;
        foreach (System.Xml.XmlElement element in nodes) {
            layout.id = int.Parse(element.GetAttribute("Uid"));
            layout.type = (SceneObject)int.Parse(element.GetAttribute("Tp"));
            layout.itemId = int.Parse(element.GetAttribute("Id"));
            layout.level = (PatchLevel)int.Parse(element.GetAttribute("Lv"));
            layout.location = (PatchLocation)int.Parse(element.GetAttribute("Loc"));
            layout.groupId = int.Parse(element.GetAttribute("GId"));
            // Position is read in the order X, Z, Y from PX, PZ and PY; only the rotation goes
            // through CommonFuns.StringToFloat, with 0f as its fallback argument.
            layout.v3Pos.x = float.Parse(element.GetAttribute("PX"));
            layout.v3Pos.z = float.Parse(element.GetAttribute("PZ"));
            layout.v3Pos.y = float.Parse(element.GetAttribute("PY"));
            layout.rotationY = CommonFuns.StringToFloat(element.GetAttribute("RY"), 0f);
            // Level and location are taken from the first row seen for a layout id; later rows
            // with the same id keep those values even if their own differ.
            if (!missionLayoutList.ContainsKey(layout.id)) {
                missionLayoutList.Add(layout.id, new SceneLayout());
                missionLayoutList[layout.id].uid = layout.id;
                missionLayoutList[layout.id].level = layout.level;
                missionLayoutList[layout.id].location = layout.location;
            }
            // Rows nest as layout id, then group id, then object type, and each list keeps rows in
            // file order; for example, two rows with Uid 1, GId 0 and Tp 2 both end up in
            // sceneObjects[0][(SceneObject)2] of layout 1.
            if (!missionLayoutList[layout.id].sceneObjects.ContainsKey(layout.groupId)) {
                missionLayoutList[layout.id].sceneObjects.Add(layout.groupId, new System.Collections.Generic.Dictionary<SceneObject, System.Collections.Generic.List<ObjectLayout>>());
            }
            if (!missionLayoutList[layout.id].sceneObjects[layout.groupId].ContainsKey(layout.type)) {
                missionLayoutList[layout.id].sceneObjects[layout.groupId].Add(layout.type, new System.Collections.Generic.List<ObjectLayout>());
            }
            missionLayoutList[layout.id].sceneObjects[layout.groupId][layout.type].Add(layout);
        }
    }
    public SceneLayout GetMissionLayout(int layoutId) {
        if (missionLayoutList.ContainsKey(layoutId)) {
            return missionLayoutList[layoutId];
        }
        UnityEngine.Debug.LogError("No found mission layout with id: " + layoutId);
        return null;
    }
}
