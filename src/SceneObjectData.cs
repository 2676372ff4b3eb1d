/*
 * One scene object entry, read from the SceneObjects XML by SceneObjectsConfig.
 */
using UnityEngine;

public class SceneObjectData
{
    public int id;//配置文件中的物件Id
    public int frequency;//该物件出现的概率
    public string logicName;
    public string physicalName;
    public SceneObject objectType;//对象类型
}
