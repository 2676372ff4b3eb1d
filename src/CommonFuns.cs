/*
 * Static Unity and NGUI helpers with no mutable state. They instantiate and reparent objects,
 * convert positions between a scene camera and the UI camera, gray out or disable widget
 * hierarchies, hash files, and build storage paths. They also encrypt and decrypt strings, set
 * global shader values, and convert numbers, dates, colors and JSON fields. Some methods build on
 * others: the gray-out methods use HSVToRGB, CreateObject uses InstantiateEffect,
 * DeletePersistentFile uses GetPersistentDataPath, and EnableShaderKeyword uses ReplaceShader.
 * Encryption and decryption are a matched pair that both derive their cipher key from EncryptKey.
 */
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class CommonFuns
{
    #region 序列化与反序列化

    /// <summary>
    /// Both cipher methods hash this text with MD5 into a 16-byte TripleDES key, so changing it
    /// makes every previously encrypted string undecryptable.
    /// </summary>
    private const string EncryptKey = @"ENCRYPT_KEY_PLACEHOLDER";  // 加密解密需要用到的key
	private const bool UseEncrypt = true;
	private const bool UseDecrypt = true;
    #endregion

    /// <summary>
    /// 克隆预设
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject InstantiateObject(GameObject prefab, Transform parent)
	{
		if (prefab == null)
		{
			return null;
		}
		
		GameObject obj = Object.Instantiate(prefab) as GameObject;
		
		// With a null parent the clone stays at the scene root and keeps the prefab's own
		// position, rotation and scale.
		if (obj != null && parent != null)
		{
            // Setting transform.parent keeps the world transform, so the local values are
            // overwritten afterwards, and the prefab's localScale is copied back to undo the scale
            // compensation applied when reparenting.
            obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = prefab.transform.localScale;
		}
		
		return obj;
	}

    /// <summary>
    /// 克隆预设
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static GameObject InstantiateObject(GameObject prefab, Transform parent, Vector3 pos)
    {
        if (prefab == null)
        {
            return null;
        }
        
        GameObject obj = Object.Instantiate(prefab) as GameObject;
        
        if (obj != null && parent != null)
        {
            obj.transform.parent = parent;
            // pos is read in the parent's local space and is ignored when parent is null.
            obj.transform.localPosition = pos;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = prefab.transform.localScale;
        }
        
        return obj;
    }

    /// <summary>
    /// 克隆特效
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject InstantiateEffect(GameObject prefab, Transform parent)
    {
        if (prefab == null)
        {
            return null;
        }

        GameObject obj = Object.Instantiate(prefab) as GameObject;

        if (obj != null && parent != null)
        {
            // Unlike InstantiateObject, rotation is not reset, so the clone keeps the world
            // rotation it had after instantiation.
            obj.transform.parent = parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = prefab.transform.localScale;
        }

        return obj;
    }
    

    /// <summary>
    /// 世界坐标转NGUI坐标
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="worldPos"></param>
    /// <returns></returns>
    public static Vector3 WorldToNguiPos(Camera camera, Vector3 worldPos)
    {
        // The scene camera projects the point to screen pixels; zeroing z drops its depth so the
        // UI camera maps it back at its own depth plane.
        Vector3 newPos = camera.WorldToScreenPoint(worldPos);
        newPos.z = 0;
        newPos = UISystem.Instance.uiCamera.ScreenToWorldPoint(newPos);
        return newPos;
    }

    /// <summary>
    /// NGUI坐标转世界坐标
    /// </summary>
    /// <param name="camera"></param>
    /// <param name="nguiPos"></param>
    /// <returns></returns>
    public static Vector3 NguiPosToWorld(Camera camera, Vector3 nguiPos)
    {
        Vector3 pos = UISystem.Instance.uiCamera.WorldToScreenPoint(nguiPos);
        // z = 1 places the result one world unit in front of the scene camera, whatever depth the
        // UI point had.
        pos.z = 1;
        pos = camera.ScreenToWorldPoint(pos);
        return pos;
    }

    /// <summary>
    /// 重置物体父节点
    /// 设置物体位置和旋转重置
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    public static void ResetObjectParent(Transform child, Transform parent)
    {
        // Scale is not reset, so the child's localScale is whatever keeps its world scale under
        // the new parent.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// 重置物体父节点
    /// 设置物体位置和旋转重置
    /// </summary>
    /// <param name="child"></param>
    /// <param name="parent"></param>
    /// <param name="v3Pos"></param>
    /// <param name="v3Rot"></param>
    public static void ResetObjectParent(Transform child, Transform parent, Vector3 v3Pos, Vector3 v3Rot)
    {
        child.parent = parent;
        child.localPosition = v3Pos;
        // v3Rot is a set of Euler angles in degrees relative to the parent.
        child.localEulerAngles = v3Rot;
    }

    /// <summary>
    /// 交换两个Sprite的层级
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    public static void SwipeSpriteDepth(UISprite left, UISprite right)
    {
        if (left == null || right == null)
        {
            Debug.Log("No found swipe sprite.");
            return;
        }

        // Classic swap through a temporary: for depths 3 and 7, left becomes 7 and right becomes
        // 3.
        int depth = left.depth;
        left.depth = right.depth;
        right.depth = depth;
    }

    /// <summary>
    /// 获取向量的角度
    /// </summary>
    /// <param name="v3Start"></param>
    /// <param name="v3End"></param>
    /// <returns></returns>
    public static float GetVecAngle(Vector3 v3Start, Vector3 v3End)
    {
        Vector3 v3Dir = (v3End - v3Start).normalized;
        // Vector3.Angle gives only 0 to 180 degrees, so a downward direction is mirrored into 180
        // to 360. For example, direction (0,-1) gives 90, which becomes 270, measured
        // counterclockwise from +x.
        float angle = Vector3.Angle(Vector3.right, v3Dir);
        if (v3Dir.y < 0)
        {
            angle = 360f - angle;
        }

        return angle;
    }

    /// <summary>
    /// 销毁子节点
    /// </summary>
    /// <param name="parent"></param>
    public static void DestroyChildren(Transform parent)
    {
        if (parent != null)
        {
            int childCount = parent.childCount;
            // Iterates from the last child because DestroyImmediate removes a child at once and
            // shifts the later indices down; counting upward would skip every other child.
            for (int i = childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// HSV格式转RGB格式
    /// H取值0-360
    /// S V取值0-1
    /// </summary>
    /// <param name="H"></param>
    /// <param name="S"></param>
    /// <param name="V"></param>
    /// <returns></returns>
    public static Color HSVToRGB(float H, float S, float V)
    {
        float R = 0;
        float G = 0;
        float B = 0;
        // Zero saturation is a pure gray of brightness V, whatever the hue.
        if (S == 0)
        {
            R = V;
            G = V;
            B = V;
        }
        else
        {
            // Splits the hue into a 60-degree sector i and a fraction f inside it. For H=200,
            // S=0.5, V=1: H=3.333, i=3, f=0.333, a=0.5, b=0.833, c=0.667. Case 3 then gives (0.5,
            // 0.833, 1).
            H /= 60;
            int i = (int)H;
            float f = H - i;
            float a = V * (1 - S);
            float b = V * (1 - S * f);
            float c = V * (1 - S * (1 - f));
            // Only sectors 0 to 5 are handled, so H of 360 or more (i >= 6) or negative H matches
            // no case and leaves R, G and B at 0.
            switch (i)
            {
                case 0:
                    R = V;
                    G = c;
                    B = a;
                    break;
                case 1:
                    R = b;
                    G = V;
                    B = a;
                    break;
                case 2:
                    R = a;
                    G = V;
                    B = c;
                    break;
                case 3:
                    R = a;
                    G = b;
                    B = V;
                    break;
                case 4:
                    R = c;
                    G = a;
                    B = V;
                    break;
                case 5:
                    R = V;
                    G = a;
                    B = b;
                    break;
            }
        }

        return new Color(R, G, B);
    }

    /// <summary>
    /// 设置显示或灰化
    /// </summary>
    /// <param name="go"></param>
    /// <param name="shadow"></param>
    /// <param name="click"></param>
    public static void SetWidgetShadow(GameObject go, bool shadow, bool click)
    {
        // The true argument includes inactive children, and the root's own widget is included as
        // well. HSVToRGB(0,0,0.5) is mid-gray and HSVToRGB(0,0,1) is white.
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget item in widgets)
        {
            if (shadow)
            {
                item.color = CommonFuns.HSVToRGB(0, 0, 0.5f);
            }
            else
            {
                item.color = CommonFuns.HSVToRGB(0, 0, 1f);
            }
        }

        // Without the true argument, colliders on inactive children are not collected.
        BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider col in colliders)
        {
            col.enabled = click;

            UIButton button = col.GetComponent<UIButton>();
            if(button != null)
            {
                // Clearing tweenTarget stops the button from driving color changes; un-graying
                // points it at the root object passed in, not at the button's own object.
                if (shadow)
                {
                    button.tweenTarget = null;
                }
                else
                {
                    button.tweenTarget = go;
                }
            }

        }
    }

    /// <summary>
    /// 设置按钮可点击状态
    /// </summary>
    /// <param name="go"></param>
    /// <param name="shadow"></param>
    /// <param name="click"></param>
    public static void SetButtonState(GameObject go, bool shadow, bool click)
    {
        // 设置自身
        BoxCollider bc = go.GetComponent<BoxCollider>();
        // shadow and click are independent, so a widget can be grayed yet still clickable, or the
        // reverse.
        if (bc != null)
        {
            UIButton button = bc.gameObject.GetComponent<UIButton>();
            if (button != null)
            {
                button.enabled = click;
            }
            bc.enabled = click;            
        }

        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null)
        {
            if (shadow)
            {
                widget.color = CommonFuns.HSVToRGB(0, 0, 0.5f);                
            }
            else
            {
                widget.color = CommonFuns.HSVToRGB(0, 0, 1f);             
            }
        }

        // 设置子物体
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        // GetComponentsInChildren also returns the root itself, so the root widget's color is set
        // a second time here.
        foreach (UIWidget item in widgets)
        {
            if (shadow)
            {
                item.color = CommonFuns.HSVToRGB(0, 0, 0.5f);
            }
            else
            {
                item.color = CommonFuns.HSVToRGB(0, 0, 1f);
            }
        }

        // Only active children are visited, so inactive buttons keep their previous enabled state.
        BoxCollider[] colliders = go.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider col in colliders)
        {
            UIButton button = col.gameObject.GetComponent<UIButton>();
            if (button != null)
            {
                button.enabled = click;
            }
            col.enabled = click;
        }
    }

    /// <summary>
    /// 计算MD5值
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="fileMD5"></param>
    /// <returns></returns>
    public static bool GetFileMD5(string filePath, out string fileMD5)
    {
        fileMD5 = string.Empty;
        // On a missing file, fileMD5 stays empty and false is returned.
        if (!File.Exists(filePath))
        {
            return false;
        }

        MD5CryptoServiceProvider MD5CSP = new MD5CryptoServiceProvider();
        // FileShare.Read lets other readers keep the file open while it is hashed.
        FileStream streamToHash = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        byte[] hashBytes = MD5CSP.ComputeHash(streamToHash);
        // BitConverter gives uppercase pairs joined by dashes; for example, bytes 0A FF become
        // "0A-FF", which becomes "0AFF". The full result is 32 uppercase hex characters.
        fileMD5 = System.BitConverter.ToString(hashBytes).Replace("-", string.Empty);
        streamToHash.Close();

        return true;
    }

	/// <summary>
	/// 获取本地存储目录
	/// </summary>
	/// <param name="localPath"></param>
	/// <returns></returns>
	public static string GetPersistentDataPath(string localPath = null)
	{
		string path = null;
		// No separator is inserted, so localPath must begin with "/" (for example "/save.xml"); a
		// null localPath is concatenated as empty, giving the bare persistent data directory.
		path = Application.persistentDataPath + localPath;
		return path;
	}

    /// <summary>
    /// 删除本地数据存储
    /// </summary>
    /// <param name="fileName"></param>
    public static void DeletePersistentFile(string fileName)
    {
        // fileName is appended directly to the persistent data path, so it needs its own leading
        // "/". Nothing happens if the file is absent.
        string filePath = GetPersistentDataPath(fileName);
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }

    /// <summary>
    /// 加载资源配置表xml
    /// </summary>
    /// <param name="targetPath"></param>
    /// <param name="resPath"></param>
    public static void CopyResXmlToPath(string targetPath, string resPath)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver stops the document from fetching external DTDs or entities while
        // parsing.
        xmlDoc.XmlResolver = null;
        // resPath is relative to a Resources folder and has no extension; it must name an existing
        // TextAsset or resText is null.
        TextAsset resText = Resources.Load(resPath, typeof(TextAsset)) as TextAsset;
        // Parsing before saving means the asset must be well-formed XML; the output is the
        // re-serialized document, not a byte copy.
        xmlDoc.LoadXml(resText.text);
        xmlDoc.Save(targetPath);
    }

    /// <summary>
    /// 从文本中获取
    /// </summary>
    /// <param name="text"></param>
    /// <param name="splitStr"></param>
    /// <returns></returns>
    public static string[] GetKVFromText(string text, string splitStr)
    {
        // StringSplitOptions.None keeps empty entries: "a=b" split on "=" gives ["a","b"], while
        // "a==b" gives ["a","","b"].
        return text.Split(new string[] { splitStr }, System.StringSplitOptions.None);
    }

    /// <summary>
    /// 客户端设置和配置xml放置路径
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string GetTablePath(string fileName)
    {
        string path = null;
        // The iOS and Android branches both use the writable persistent data directory; every
        // other platform writes beside the project's data folder.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Application.persistentDataPath + "/Documents";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            path = Application.persistentDataPath + "/Documents";
        }
        else
        {
            path = Application.dataPath + "/Documents";
        }

        // Calling this method creates the Documents folder as a side effect if it is missing.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        // For example, "config.xml" on Android yields persistentDataPath +
        // "/Documents/config.xml".
        return path + "/" + fileName;
    }

    /// <summary>
    /// 加密字符串
    /// </summary>
    /// <param name="normalString"></param>
    /// <returns></returns>
	public static string EnscriptionMD5(string normalString)
	{
		if (normalString == null)
			return null;
		if (normalString.Equals(string.Empty))
			return string.Empty;
		
		MD5CryptoServiceProvider MD5CSP = new MD5CryptoServiceProvider();
		byte []ConvertResult;
		// MD5 yields 16 bytes, which TripleDES accepts as a two-part key; DescriptionMD5 derives
		// the identical key so the two methods round-trip.
		byte []MD5Key = MD5CSP.ComputeHash(new UTF8Encoding().GetBytes(EncryptKey));
		TripleDESCryptoServiceProvider CryptoProvider = new TripleDESCryptoServiceProvider();
		CryptoProvider.Key = MD5Key;
		// ECB uses no IV, so equal inputs always encrypt to equal outputs; PKCS7 pads the input to
		// the 8-byte block size.
		CryptoProvider.Mode = CipherMode.ECB;
		CryptoProvider.Padding = PaddingMode.PKCS7;
		try
		{
			byte []InputString = new UTF8Encoding().GetBytes(normalString);
			ICryptoTransform transform = CryptoProvider.CreateEncryptor();
			ConvertResult = transform.TransformFinalBlock(InputString,0,InputString.Length);
		}
		catch(System.Exception ex)
		{
			// On failure the method returns a message string instead of throwing, so callers get a
			// string either way.
			return "Error : " + ex.ToString() + " normalString : " + normalString;
		}
		finally
		{
			CryptoProvider.Clear();
			MD5CSP.Clear();
			
			CryptoProvider.Clear();
			MD5CSP.Clear();
		}
		
		// Base64 makes the ciphertext storable as text; the decryptor reverses it with
		// FromBase64String.
		return System.Convert.ToBase64String(ConvertResult);
	}

    /// <summary>
    /// 解密字符串
    /// </summary>
    /// <param name="encryptedString"></param>
    /// <returns></returns>
	public static string DescriptionMD5(string encryptedString)
	{
		if (encryptedString == null)
			return null;
		if (encryptedString.Equals(string.Empty))
			return string.Empty;
		
		MD5CryptoServiceProvider MD5CSP = new MD5CryptoServiceProvider();
		byte []ConvertResult;
		byte []MD5Key = MD5CSP.ComputeHash(new UTF8Encoding().GetBytes(EncryptKey));
		TripleDESCryptoServiceProvider CryptoProvider = new TripleDESCryptoServiceProvider();
		CryptoProvider.Key = MD5Key;
		CryptoProvider.Mode = CipherMode.ECB;
		CryptoProvider.Padding = PaddingMode.PKCS7;
		try
		{
			// Space is not a Base64 character, so every space is read back as '+' before decoding.
			encryptedString = encryptedString.Replace(" ", "+");
			byte []InputString = System.Convert.FromBase64String(encryptedString);
			ICryptoTransform transform = CryptoProvider.CreateDecryptor();
			ConvertResult = transform.TransformFinalBlock(InputString,0,InputString.Length);
		}
		catch(System.Exception ex)
		{
			// Wraps any Base64 or padding failure into a new exception carrying the input, so
			// malformed or foreign ciphertext throws rather than returning text.
			throw new System.Exception(ex.ToString() + " encryptedString : " + encryptedString);
		}
		finally
		{
			CryptoProvider.Clear();
			MD5CSP.Clear();
			
			CryptoProvider.Clear();
			MD5CSP.Clear();
		}
		
		// Decodes the result as UTF-8, matching the encoding used by EnscriptionMD5.
		return new UTF8Encoding().GetString(ConvertResult);
	}

    /// <summary>
    /// 重置shader参数
    /// </summary>
    /// <param name="type"></param>
    public static void ReplaceShader(ShaderType type)
    {
        // Sets global shader properties read by every shader that declares _QOffset and _Dist.
        // ShaderType.Normal selects zero offset with 100, and any other type selects (-3,-4,0,0)
        // with 150.
        if (type == ShaderType.Normal)
        {
            Shader.SetGlobalVector("_QOffset", Vector4.zero);
            Shader.SetGlobalFloat("_Dist", 100f);
        }
        else
        {
            Shader.SetGlobalVector("_QOffset", new Vector4(-3f, -4f, 0f, 0f));
            Shader.SetGlobalFloat("_Dist", 150f);
        }
    }

    /// <summary>
    /// 开启Shader关键词
    /// </summary>
    public static void EnableShaderKeyword()
    {
        // Enables global keywords with the same names as the properties, then applies the Normal
        // values as the starting state.
        Shader.EnableKeyword("_Dist");
        Shader.EnableKeyword("_QOffset");
        ReplaceShader(ShaderType.Normal);
    }

    /// <summary>
    /// 碰撞盒判定
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public static BoxCollider GetBoxCollider(GameObject obj)
    {
        BoxCollider tempBox = obj.GetComponent<BoxCollider>();
        if (tempBox != null)
        {
            return tempBox;
        }
        return null;
    }

    /// <summary>
    /// 检查格式转化
    /// </summary>
    /// <param name="text"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static float StringToFloat(string text, float defaultValue)
    {
        // Only null or empty text falls back to defaultValue; other non-numeric text makes
        // float.Parse throw a FormatException, and parsing follows the current culture.
        if (string.IsNullOrEmpty(text))
        {
            return defaultValue;
        }
        return float.Parse(text);
    }

    /// <summary>
    /// Load Object
    /// </summary>
    /// <param name="path"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    public static void CreateObject(string path, Transform parent, Vector3 pos)
    {
        // InstantiateEffect zeroes the position only when a parent is given, so the position is
        // applied afterwards in every case.
        GameObject obj = InstantiateEffect(Resources.Load(path) as GameObject, parent);
        obj.transform.localPosition = pos;
        // Replaces the "(Clone)" name that Instantiate assigns with the asset's own name.
        obj.name = Resources.Load(path).name;
    }


    /// <summary>
    /// Returns the clicked object if it has a BaseElement; otherwise it climbs the hierarchy to the
    /// first ancestor with a BaseElement, stopping below an object named "PFHandlesGroup" or at the
    /// root. The returned object may therefore lack a BaseElement. For the chain
    /// Hit→A→PFHandlesGroup with no elements, A is returned.
    /// </summary>
    public static GameObject FindColliderElement(GameObject collider)
    {
        //如果已经是元素，则直接返回点中的对象
        if (collider.GetComponent<BaseElement>())
            return collider;

        //点中的对象不是走法对象，则循环到父节点查找
        Transform t = collider.transform;
        // The name check runs before stepping up, so the search never returns PFHandlesGroup
        // itself.
        while (t.parent != null)
        {
            //找到PFHandlesGroup对象为止
            if (t.parent.name.Equals("PFHandlesGroup"))
                break;

            t = t.parent;

            //找到对象则退出循环
            if (t.GetComponent<BaseElement>())
                break;
        }

        return t.gameObject;
    }

    public static void OnClickUIEvent(GameObject obj, UIEventListener.VoidDelegate voidEvent)
    {
        if (obj != null)
        {
            // Plain assignment replaces any click handler already registered on the listener.
            UIEventListener.Get(obj).onClick = voidEvent;
        }
        else
        {
            Debug.LogError("GameObject is null!");
        }
    }

    /// <summary>
    /// 计算时间差，按秒返回
    /// </summary>
    /// <param name="after"></param>
    /// <param name="before"></param>
    /// <returns></returns>
    public static int CheckDateDistance(System.DateTime after, System.DateTime before)
    {
        if (after.CompareTo(before) == 0)
        {
            return 0;
        }

        System.TimeSpan tsp = after - before;
        // Total seconds are floored, so 2.9 s gives 2 and a negative -1.5 s gives -2.
        int nDis = (int)System.Math.Floor(tsp.TotalSeconds);
        // Compares only the time of day, ignoring date and milliseconds, and adds one second when
        // before's clock time is later than after's. For example, 23:59:59 to 00:00:01 the next
        // day is 2 s, which becomes 3.
        System.DateTime dtAfter = new System.DateTime(2000, 1, 1, after.Hour, after.Minute, after.Second);
        System.DateTime dtBefore = new System.DateTime(2000, 1, 1, before.Hour, before.Minute, before.Second);
        if (dtBefore > dtAfter)
        {
            nDis++;
        }

        return nDis;
    }

    /// <summary>
    /// 检查时间是否有效
    /// </summary>
    /// <param name="date"></param>
    /// <param name="startDate"></param>
    /// <param name="endDate"></param>
    /// <returns></returns>
    public static bool CheckDateValid(System.DateTime date, System.DateTime startDate, System.DateTime endDate)
    {
        // Both bounds are inclusive, so a date equal to startDate or endDate counts as valid.
        return ((date.CompareTo(startDate) >= 0) && (date.CompareTo(endDate) <= 0));
    }

    /// <summary>
    /// Tween动画，无回调
    /// </summary>
    /// <param name="targetObject"></param>
    /// <param name="durationTime"></param>
    /// <param name="endPos"></param>
    public static TweenPosition PlayTweenBounceInAnim(GameObject targetObject, float durationTime, Vector3 endPos)
    {
        // TweenPosition.Begin starts from the object's current local position, and the tween is
        // returned so the caller can adjust it further.
        TweenPosition tween = TweenPosition.Begin(targetObject, durationTime, endPos);
        tween.method = UITweener.Method.BounceIn;
        return tween;
    }

    /// <summary>
    /// Tween动画，包括回调参数
    /// </summary>
    /// <param name="targetObject"></param>
    /// <param name="durationTime"></param>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="callBack"></param>
    public static void PlayTweenBounceInAnim(GameObject targetObject, float durationTime, Vector3 startPos, Vector3 endPos, System.Action callBack = null)
    {
        // Moving to startPos before Begin makes the tween start there instead of at the current
        // position.
        targetObject.transform.localPosition = startPos;
        TweenPosition tween = TweenPosition.Begin(targetObject, durationTime, endPos);
        tween.method = UITweener.Method.BounceIn;
        tween.SetOnFinished(new EventDelegate(() =>
        {
            if (callBack != null)
                callBack();
        }));
    }

    /// <summary>
    /// 获取货币的静态数据名称
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetCurrencyPhysicalName(CurrencyType type)
    {
        // Any currency type other than Gold, Diamond or Fragment falls back to the gold text.
        if (type == CurrencyType.Gold)
        {
            return LanguageManager.Instance.XMLGetText("Currency_Gold");
        }
        else if (type == CurrencyType.Diamond)
        {
            return LanguageManager.Instance.XMLGetText("Currency_Diamond");
        }
        else if (type == CurrencyType.Fragment)
        {
            return LanguageManager.Instance.XMLGetText("Currency_Fragment");
        }
        return LanguageManager.Instance.XMLGetText("Currency_Gold");
    }

    /// <summary>
    /// 调整buttonLabel的间距
    /// </summary>
    /// <param name="btnLabel"></param>
    public static void SetBtnLabelSpaceX(ref UILabel btnLabel)
    {
        btnLabel.fontSize = 36;
        // Labels of two characters or fewer are spread out with 20 units of spacing; longer labels
        // use none.
        if (btnLabel.text.Length <= 2)
        {
            btnLabel.spacingX = 20;
        }
        else if (btnLabel.text.Length > 2)
        {
            btnLabel.spacingX = 0;
        }
    }

    /// <summary>
    /// 分转元扩展方法
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public static string FenToYuan(this int i)
    {
        // Prints only the needed decimals: 1500 gives "15", 1550 gives "15.5" and 1555 gives
        // "15.55". The decimal separator follows the current culture.
        if (i % 100 == 0)
        {
            return (i / 100).ToString();
        }
        else if (i % 10 == 0)
        {
            return (i / 100f).ToString("f1");
        }
        else
        {
            return (i / 100f).ToString("f2");
        }
    }

    /// <summary>
    /// 分转元
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public static int ToYuan(this int i)
    {
        // Integer division truncates toward zero: 199 gives 1 and -199 gives -1.
        return i / 100;
    }

    /// <summary>
    /// 分转元
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    public static float ToYuanFloat(this int i)
    {
        return i / 100.0f;
    }

    /// <summary>
    /// RGB值转化Color，颜色相同的情况
    /// </summary>
    /// <param name="rgb"></param>
    /// <param name="a"></param>
    /// <returns></returns>
    public static Color RGBToColor(float rgb, float a = 255)
    {
        // Scales a 0 to 255 gray level to 0 to 1; for example, 128 gives about 0.502, and the
        // default alpha of 255 gives 1.
        float value = 255.0f;
        return new Color(rgb / value, rgb / value, rgb / value, a / value);
    }

    /// <summary>
    /// RGB值转化Color，带透明度的情况
    /// </summary>
    /// <param name="r"></param>
    /// <param name="g"></param>
    /// <param name="b"></param>
    /// <param name="a"></param>
    /// <returns></returns>
    public static Color RGBToColor(float r, float g, float b, float a = 255)
    {
        float value = 255.0f;
        return new Color(r / value, g / value, b / value, a / value);
    }

    /// <summary>
    /// 百分比形式的转化，带透明度
    /// </summary>
    /// <param name="percent"></param>
    /// <param name="alpha"></param>
    /// <returns></returns>
    public static Color PctRGBToColor(float percent, float alpha = 1.0f)
    {
        // Clamps both values into 0 to 1 before building the gray color.
        if (percent>1.0f)
        {
            percent = 1.0f;
        }
        else if (percent<0)
        {
            percent = 0;
        }

        if (alpha>1.0f)
        {
            alpha = 1.0f;
        }
        else if (alpha<0)
        {
            alpha = 0;
        }

        return new Color(percent,percent,percent,alpha);
    }

    /// <summary>
    /// string转化为int
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
    public static int ToInt(this string s)
    {
        // Null or empty text gives 0; any other non-integer text makes int.Parse throw.
        if (string.IsNullOrEmpty(s))
        {
            return 0;
        }
        return int.Parse(s);
    }

    /// <summary>
    /// json 获取数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="json"></param>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static T GetValue<T>(this JSONObject json, string key, T defaultValue)
    {
        JSONObject field = json.GetField(key);
        // A missing field returns defaultValue.
        if (!field || field == null)
            return defaultValue;
        System.Type t = typeof(T);
        if (t == typeof(int))
            return (T)System.Convert.ChangeType(field.n, typeof(T));
        if (t == typeof(bool))
            return (T)System.Convert.ChangeType(field.b, typeof(T));
        if (t == typeof(string))
            return (T)System.Convert.ChangeType(field.str, typeof(T));
        // Types other than int, bool and string always return defaultValue, even when the field
        // exists.
        return defaultValue;
    }


}
