/*
 * Persists message boxes in MessageBox.xml under the persistent data path and loads the
 * uncollected ones. The constructor creates the file with an empty MessageBox root when it is
 * absent, then loads it into doc and fills messageList. AddXmlData appends a Message element for
 * each new id and saves. UpdateData rereads the file, rewrites one IsGet attribute and saves.
 * IsGet is written with bool.ToString, so it reads back as True or False.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;


public class MessageConfig {
	/// <summary>
	/// Parsed file kept between calls; AddXmlData edits it in memory before saving, while
	/// UpdateData reloads it from disk first.
	/// </summary>
	XmlDocument doc;

	/// <summary>
	/// Holds only messages whose IsGet reads False at load time; AddXmlData does not add to it.
	/// </summary>
	public List<MessageBox> messageList = new List<MessageBox>();


	//存储数据的路径
	static string xmlName = "/MessageBox.xml";


	public MessageConfig(){
		Init ();
	}




	//初始化的方法
	private void Init()
	{
		//检查本地是否存在此文件
		if (!File.Exists(CommonFuns.GetPersistentDataPath(xmlName)))
		{
			//如果不存在则创建xml文件
			CreateXml();
		}
		// Runs after any creation, so a fresh file loads as an empty messageList.
		LoadXmlData();
	}
	
	/// <summary>
	/// 创建xml文件
	/// </summary>
	private void CreateXml()
	{
		// Writes a UTF-8 declaration and an empty MessageBox root, the shape that LoadXmlData and
		// AddXmlData query.
		XmlDocument xmlDoc = new XmlDocument();

		//写入xml的声明
		XmlDeclaration xmlDecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);

		//追加到xml文件对象中
		xmlDoc.AppendChild(xmlDecl);
		
		//创建MessageBox根节点
		XmlElement xe = xmlDoc.CreateElement("MessageBox");
		
		//将根节点追加到xml文件中
		xmlDoc.AppendChild(xe);
		
		//将信息保存到xml文件中
		xmlDoc.Save(CommonFuns.GetPersistentDataPath(xmlName));
	}
	
	
	/// <summary>
	/// 加载Xml的数据
	/// </summary>
	private void LoadXmlData()
	{

		doc = new XmlDocument();
		// With no resolver, loading fetches no external entities.
		doc.XmlResolver = null;
 		

		//加载在该路径下的xml文件
		doc.Load(CommonFuns.GetPersistentDataPath(xmlName));

		//获取到文件中的所有Message节点
		XmlNodeList nodeList = doc.SelectNodes("MessageBox/Message");

		foreach (XmlNode node in nodeList)
		{

				// Messages without an IsGet attribute are skipped.
				if(node.Attributes["IsGet"] == null)
						continue;

				if(node.Attributes["IsGet"].Value == "true")
						continue;
				// bool.ToString writes False for an uncollected message, which is the value
				// AddXmlData produces for those.
				if(node.Attributes["IsGet"].Value == "False"){
						MessageBox tempData = new MessageBox ();
						
						// int.Parse throws if the ID attribute is missing or not numeric.
						tempData.id = int.Parse (node.Attributes ["ID"].Value);

						// Children are matched by name; a field stays null if its element is
						// absent.
						foreach (XmlElement xmlItem in node) {
								if (xmlItem.Name == "Type") {
										// Enum.Parse reads back the name written by
										// mes.type.ToString() and throws on an unknown name.
										tempData.type = (MessageBoxType)System.Enum.Parse (typeof(MessageBoxType), xmlItem.InnerText);
								}
			
								if (xmlItem.Name == "Content_ChiJ") {
										tempData.content_chij = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Content_ChiF") {
										tempData.content_chif = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Content_Eng") {
										tempData.content_eng = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Content_Jap") {
										tempData.content_jap = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Content_Kor") {
										tempData.content_kor = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Reward_ChiJ") {
										tempData.reward_chij = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Reward_ChiF") {
										tempData.reward_chif = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Reward_Eng") {
										tempData.reward_eng = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Reward_Jap") {
										tempData.reward_jap = xmlItem.InnerText;
								}

								if (xmlItem.Name == "Reward_Kor") {
										tempData.reward_kor = xmlItem.InnerText;
								}
						}

						messageList.Add (tempData);
				}
		}
	}

	
	//添加数据到MessageBox.xml中的方法
	public void AddXmlData(MessageBox mes)
	{
		// Looks up an existing Message by its ID attribute; if one exists, the method returns
		// without writing or saving.
		XmlNode node = doc.SelectSingleNode("MessageBox/Message[@ID='" + mes.id + "']");
		
		if (node != null)
		{
			return;
		}
		
		XmlNode nodeRoot = doc.SelectSingleNode("MessageBox");
		
		//创建新的messageid节点
		XmlElement eleMessage = doc.CreateElement("Message");
		
		//设置该节点的属性
		eleMessage.SetAttribute("ID", mes.id.ToString());
		// isGet is stored as True or False.
		eleMessage.SetAttribute("IsGet", mes.isGet.ToString());
		XmlElement eleType = doc.CreateElement("Type");
		eleType.InnerText = mes.type.ToString ();
		eleMessage.AppendChild(eleType);
		
		XmlElement eleContent_ChiJ = doc.CreateElement("Content_ChiJ");
		eleContent_ChiJ.InnerText = mes.content_chij ;
		eleMessage.AppendChild(eleContent_ChiJ);

		XmlElement eleContent_ChiF = doc.CreateElement("Content_ChiF");
		eleContent_ChiF.InnerText = mes.content_chif ;
		eleMessage.AppendChild(eleContent_ChiF);

		XmlElement eleContent_Eng = doc.CreateElement("Content_Eng");
		eleContent_Eng.InnerText = mes.content_eng ;
		eleMessage.AppendChild(eleContent_Eng);

		XmlElement eleContent_Jap = doc.CreateElement("Content_Jap");
		eleContent_Jap.InnerText = mes.content_jap ;
		eleMessage.AppendChild(eleContent_Jap);

		XmlElement eleContent_Kor = doc.CreateElement("Content_Kor");
		eleContent_Kor.InnerText = mes.content_kor ;
		eleMessage.AppendChild(eleContent_Kor);


		XmlElement eleReward_ChiJ = doc.CreateElement("Reward_ChiJ");
		eleReward_ChiJ.InnerText = mes.reward_chij ;
		eleMessage.AppendChild(eleReward_ChiJ);

		XmlElement eleReward_ChiF = doc.CreateElement("Reward_ChiF");
		eleReward_ChiF.InnerText = mes.reward_chif ;
		eleMessage.AppendChild(eleReward_ChiF);

		XmlElement eleReward_Eng = doc.CreateElement("Reward_Eng");
		eleReward_Eng.InnerText = mes.reward_eng ;
		eleMessage.AppendChild(eleReward_Eng);

		XmlElement eleReward_Jap = doc.CreateElement("Reward_Jap");
		eleReward_Jap.InnerText = mes.reward_jap ;
		eleMessage.AppendChild(eleReward_Jap);

		XmlElement eleReward_Kor = doc.CreateElement("Reward_Kor");
		eleReward_Kor.InnerText = mes.reward_kor ;
		eleMessage.AppendChild(eleReward_Kor);
		
		
		//将新的Message节点加入到根节点下
		nodeRoot.AppendChild(eleMessage);
		
		//将更新的值重新保存到doc对应的文档中
		doc.Save(CommonFuns.GetPersistentDataPath(xmlName));
	}

	/// <summary>
	/// Reloads from disk before editing so the save starts from the file's current content; mes.id
	/// must already exist in the file, as its node is used directly.
	/// </summary>
	public void UpdateData(MessageBox mes)
	{
		//刷新doc文档，否则可能获取不到最新值
		doc.Load(CommonFuns.GetPersistentDataPath(xmlName));
		
		//通过ID作为条件获取到某个结点
		XmlNode node = doc.SelectSingleNode("MessageBox/Message[@ID='" + mes.id + "']");
		
		//更新该节点的IsGet属性
		node.Attributes["IsGet"].Value = mes.isGet.ToString();
		
		//将更新的值重新保存到doc对应的文档中
		doc.Save(CommonFuns.GetPersistentDataPath(xmlName));
	}
	
}
