using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public abstract class BaseTable
{
	public const string keyss = "KEY_HERE";
	protected bool isUpdated = false;
	protected string tableName = null;
	private string filePath = null;
    private string serializedOutput = null;
    private string serializedInput = null;
    protected Hashtable database = new Hashtable();

    /// <summary>
    /// This constructor is hidden to prevent developers from using the default constructor to make new instances of the table class.
    /// </summary>
    protected BaseTable()
    {

    }

    /// <summary>
    /// Load all local data
    /// </summary>
	public virtual void Load()
	{
        if (tableName == null)
        {
            Debug.LogError("Table name not set!");
            return;
        }

        this.filePath = CommonFuns.GetTablePath(tableName+".txt");

        // Clear the database
        this.database.Clear();

        StreamReader fileStreamInput = null;

        if (File.Exists(this.filePath))
        {
            fileStreamInput = new StreamReader(this.filePath);

            this.serializedInput = DecryptDES(fileStreamInput.ReadLine(),keyss);
            fileStreamInput.Close();

            if (this.serializedInput != null && this.serializedInput != String.Empty)
            {
                this.Deserialize();
            }
            else
            {
                WriteDefaultData();
            }
		}
		else
        {
            StreamWriter fileStreamOutput = null;
            fileStreamOutput = File.CreateText(this.filePath);
            fileStreamOutput.Close();
            fileStreamInput = new StreamReader(this.filePath);

            this.serializedInput = fileStreamInput.ReadLine();
            WriteDefaultData();
        }

        fileStreamInput.Close();
	}

    /// <summary>
    /// 这个函数用于写默认数据
    /// </summary>
    public virtual void WriteDefaultData()
    {
        this.isUpdated = true;
    }

    public bool HasKey(string key)
    {
        return this.database.ContainsKey(key);
    }
	
	public void SetValue<T>(string key, T value) {

        if (!this.database.ContainsKey(key)) {
			this.database.Add(key,value);
            isUpdated = true;
		}
		else if(this.database[key] != null) {
			this.database[key] = value;
			isUpdated = true;
		}
    }
	
	public void SetAndSaveValue<T>(string key, T value) {

        if (!this.database.ContainsKey(key)) {
			this.database.Add(key,value);
            isUpdated = true;
		}
		else if(this.database[key] != null) {
			this.database[key] = value;
			isUpdated = true;
		}
		if(isUpdated)
			this.Save();
    }
	public int GetInt(string key)
    {
        if (this.database.ContainsKey(key))
        {
            return Convert.ToInt32(this.database[key]);
        }
        else
        {
            return 0;
        }
    }
	
	public int GetInt(string key, int defaultValue)
    {
        if (this.database.ContainsKey(key))
        {
            return Convert.ToInt32(this.database[key]);
        }
        else
        {
            this.database.Add(key, defaultValue);
            isUpdated = true;
            return defaultValue;
        }
    }
	public string GetValue(string key)
    {
        if (this.database.ContainsKey(key))
        {
            return this.database[key].ToString();
        }
        else
        {
            return null;
        }
    }

    public string GetValue(string key, string defaultValue)
    {
        if (this.database.ContainsKey(key))
        {
            return this.database[key].ToString();
        }
        else
        {
			this.database.Add(key,defaultValue);
            isUpdated = true;
            return defaultValue;
        }
    }

    /// <summary>
    /// Call this function to delete a key and value from the localstorage.
    /// </summary>
    /// <param name="key">The key to be deleted.</param>
    public void DeleteKey(string key)
    {
        if (this.database.ContainsKey(key))
        {
            this.database.Remove(key);
            isUpdated = true;
        }
    }

    public void DeleteAndSave(string key)
    {
        this.DeleteKey(key);
        this.Save();
    }

    /// <summary>
    /// Call this function to delete all keys and values in the database (file)
    /// </summary>
    public void DeleteAll()
    {
        this.database.Clear();
        isUpdated = true;
    }

    public ulong CreateUniqueID()
    {
        int id = GetInt("CF", 10000);
        id++;
        SetValue("CF", id);
        return (ulong)id;
    }

    public Hashtable GetDatabase()
    {
        return this.database;
    }

    /// <summary>
    /// Call this function to save the values in the LocalStorage.
    /// </summary>
    public void Save()
    {
        // only save the file, if it was updated at least once. 
        if (isUpdated)
        {
            this.Serialize();

            StreamWriter fileStreamOutput = null;

            fileStreamOutput = File.CreateText(this.filePath);
            fileStreamOutput.WriteLine(EncryptDES(this.serializedOutput,keyss));
            fileStreamOutput.Close();

            this.serializedOutput = null;
            isUpdated = false;
        }
    }

    /// <summary>
    /// This function is used to serialize all saved key value pairs 
    /// in the LogalStorage database into a serialized string to be used
    /// in the saving/storing process.
    /// </summary>
    private void Serialize()
    {
        IDictionaryEnumerator enumerator = this.database.GetEnumerator();
       
        while (enumerator.MoveNext())
        {
            if (this.serializedOutput != null)
            {
                this.serializedOutput += " ; ";
            }

            this.serializedOutput += this.EscapeNonSeperators(enumerator.Key.ToString()) + " : " + this.EscapeNonSeperators(enumerator.Value.ToString());
        }
    }

    /// <summary>
    /// This function is used to deserialize all saved key value pairs 
    /// from a serialized string and into the LocalStorage database to provide
    /// easy access all saved fields and values through the LocalStorage-class.
    /// </summary>
    private void Deserialize()
    {
        string[] values = this.serializedInput.Split(new string[] { " ; " }, StringSplitOptions.None);
        foreach (string parameterContent in values)
        {
            string[] keyValuePair = parameterContent.Split(new string[] { " : " }, StringSplitOptions.None); //keyValuePair[0] = Key, keyValuePair[1] = Value

            this.database.Add(this.DeEscapeNonSeperators(keyValuePair[0]), this.DeEscapeNonSeperators(keyValuePair[1]));

            if (keyValuePair.Length > 2)
                Debug.LogWarning("GameData::Deserialize() parameterContent has " + keyValuePair.Length + " elements");
        }
    }

    private string EscapeNonSeperators(string inputToEscape)
    {
        inputToEscape = inputToEscape.Replace(":", "\\:");
        inputToEscape = inputToEscape.Replace(";", "\\;");

        return inputToEscape;
    }

    private string DeEscapeNonSeperators(string inputToDeEscape)
    {
        inputToDeEscape = inputToDeEscape.Replace("\\:", ":");
        inputToDeEscape = inputToDeEscape.Replace("\\;", ";");

        return inputToDeEscape;
    }
	
    private static  byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };//定义向量Keys 
	
    //DES加密方法 
    public static string EncryptDES(String encryptString,string encryptKey = "KEY_HERE")
    {
        try
        {
            byte[] rgbKey = System.Text.UTF8Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));//把字符串key值转成字节  
            byte[] rgbIV = Keys;//把向量Keys赋给新建的变量rgbIV（加密向量）。  
            byte[] inputByteArray = System.Text.UTF8Encoding.UTF8.GetBytes(encryptString);//定义一个字节数组，该数组存储要加密的输入变量字符串。
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();//new 一个 实现数据加密标准 (DES) 算法的加密服务提供程序 (CSP) 包装的新实例。
            MemoryStream mStream = new MemoryStream();//以memorystream 实例掊创建一个数据流。  
            CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);//另创建一个使用DES CSP 对象的加密转换 绑？Memorystream流的加密流。
            cStream.Write(inputByteArray, 0, inputByteArray.Length);//用定义输入的变量 把该流写入刚创建的加密流。即用加密方式把输入变量转化为字节存入加密流。  
            cStream.FlushFinalBlock();//加密流清空  
            return Convert.ToBase64String(mStream.ToArray());//把加密后的Memorystream 转换为字节组 再把字节组转字符串输出。  
        }
        catch
        {
            return encryptString;
        }
    }

    /// <summary> 
    /// DES解密方法 
    /// </summary> 
    /// <param name="decryptString">待解密的字符串</param> 
    /// <param name="decryptKey">密钥</param> 
    /// <returns></returns> 
    public static string DecryptDES(String decryptString, string decryptKey = "KEY_HERE")
    {
        try
        {
			byte[] rgbKey = System.Text.Encoding.UTF8.GetBytes(decryptKey);
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return System.Text.Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }
}
