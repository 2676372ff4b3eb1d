/*
 * Holds the player's owned pets in a lazily created singleton. Init builds the three configs and
 * then restores owned pets from the encrypted Pet.xml save. Each record's attributes are decrypted
 * and parsed into a reused PetXmlData, and AddToList turns that into a Pet through petConfig. New
 * pets go through AddItem, which updates both the in-memory list and the XML file, while upgrades
 * change the list and rewrite the Level attribute by uid. The equipped pet is stored in
 * PlayerModule, so current-pet queries combine its saved id with this list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;

public class PetModule  {

    private static PetModule instance = null;
    public static PetModule Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PetModule();
            }
            return instance;
        }
    }

    /// <summary>
    /// A scratch struct reused for every load and add. Because it is a struct, AddToList receives a
    /// copy each time.
    /// </summary>
    private PetXmlData tmpXmlData;
    private string filePath;

    private List<Pet> petDataList = new List<Pet>();

    public PetConfig petConfig;

    public PetConstSkillConfig petConstSkillConfig;

    public PetAddSkillConfig petAddSkillConfig;

    public void Init()
    {
        // The configs must exist before LoadFromLocalFile runs, because AddToList and AddItem read
        // petConfig.
        petConfig=new PetConfig();
        petConstSkillConfig=new PetConstSkillConfig();
        petAddSkillConfig=new PetAddSkillConfig();
        LoadFromLocalFile();
    }

    private void LoadFromLocalFile()
    {
        filePath = XmlUtility.GetLocalPath("Pet.xml");
        // With no save file the player starts out owning pet 20099. filePath is already set at
        // this point, so AddItem writes its record there through AddItemToXml.
        if (!File.Exists(filePath))
        {
            AddItem(20099);
            return;
        }

        XmlNodeList nodelist = XmlUtility.GetItemFromXml(filePath);
        // Loaded records skip AddItem's ownership and config checks, so every duplicate in the
        // file enters the list.
        foreach (XmlElement xe in nodelist)
        {
            tmpXmlData.uid = UInt64.Parse(BaseTable.DecryptDES(xe.GetAttribute("Uid"), "CHANGEME"));
            tmpXmlData.id = int.Parse(BaseTable.DecryptDES(xe.GetAttribute("Id"), "CHANGEME"));
            tmpXmlData.level = int.Parse(BaseTable.DecryptDES(xe.GetAttribute("Level"), "CHANGEME"));
            AddToList(tmpXmlData);
        }
    }


    public void AddItem(int petId, int level=1)
    {
        // A player owns at most one pet per id, so a second AddItem for an owned id does nothing.
        if (petDataList.Find(o => ((o.id) == petId)) != null)
        {
            return;//同一宠物只能拥有一只
        }

        // An id absent from petConfig at level 1 is rejected without any message.
        if(!petConfig.Contain(petId, 1))
        {
            return;
        }

        // CreateUniqueID also saves the user table, so the counter change is persisted before the
        // pet record is written.
        ulong uid = PlayerModule.Instance.CreateUniqueID();
        tmpXmlData.uid = uid;
        tmpXmlData.id = petId;
        tmpXmlData.level = level;
        AddToList(tmpXmlData);
        XmlUtility.AddItemToXml(filePath, CreateTable(tmpXmlData));
    }

    //将PetXmlData转化成Hashtable
    private Hashtable CreateTable(PetXmlData xmlData)
    {
        Hashtable table = new Hashtable();
        table.Add("Uid", xmlData.uid);
        table.Add("Id", xmlData.id);
        table.Add("Level", xmlData.level);
        return table;
    }


    //向list列表中添加
    private void AddToList(PetXmlData xmlData)
    {
        PetData dt = petConfig.GetPetDataByLevel(xmlData.id, xmlData.level);
        Pet pet = Pet.CreateFromData(dt);
        pet.uid = xmlData.uid;
        petDataList.Add(pet);
    }


    public void BuyPetById(int id)
    {
        AddItem(id, 1);
    }

    public void UpgradePetToMaxLevelById(int id)
    {
        filePath = XmlUtility.GetLocalPath("Pet.xml");
        if (!File.Exists(filePath))
        {
            return;
        }

        //得到最高等级
        int lv = petConfig.FindPetMaxLevel(id);

        Pet pet = petDataList.Find(o => ((o.id) == id));
        if (pet != null)
        {
            pet.level = lv;
            Hashtable newAttr = new Hashtable();
            newAttr.Add("Level", lv);
            XmlUtility.UpdateAttrToItem(filePath, pet.uid, newAttr);
        }


    }


    public void UpgradePetById(int id)
    {
        filePath = XmlUtility.GetLocalPath("Pet.xml");
        if (File.Exists(filePath))
        {
            Pet pet = petDataList.Find(o => ((o.id) == id));
            if (pet != null)
            {
                // The level grows by one with no upper bound here. For example, level 3 becomes 4
                // and is written to the record found by the pet's uid.
                pet.level += 1;
                Hashtable newAttr = new Hashtable();
                newAttr.Add("Level",pet.level);
                XmlUtility.UpdateAttrToItem(filePath, pet.uid, newAttr);
            }
        }
    }

    /// <summary>
    /// 将宠物列表提供给外部读取
    /// </summary>
    /// <returns></returns>
    public List<Pet> GetPetDataList()
    {
        return petDataList;
    }

    /// <summary>
    /// 得到当前宠物
    /// </summary>
    /// <returns></returns>
    public Pet GetCurrentPet()
    {
        int petId = PlayerModule.Instance.GetPet();
        Pet targetPet = petDataList.Find(o => ((o.id) == petId));
        // A saved id of 0 means no pet. A nonzero id that is not in the list is removed from the
        // user table as a side effect, and null is returned.
        if(petId !=0 && targetPet==null)
        {
            PlayerModule.Instance.UnloadPet();//卸下宠物
        }
        return targetPet;
    }

    public Pet GetPetById(int id)
    {
        return petDataList.Find(o => ((o.id) == id));
    }

    public PetData GetCurrentPetData()
    {
        PetData dt=null;
        Pet p=GetCurrentPet();
        if (p != null)
        {
            dt = petConfig.GetPetDataByLevel(p.id, p.level);
        }
        return dt;
    }

    public PetData GetPetData(int id, int level)
    {
        return petConfig.GetPetDataByLevel(id, level);
    }

    public void CheckedBuyPet(int id)
    {
        PlayerModule.Instance.SetPet(id);
    }

    public void ChoosePet(int id)
    {
        PlayerModule.Instance.SetPet(id);
    }

    public bool HasPet(int pid)
    {
        Pet p = petDataList.Find(o => ((o.id) == pid));
        return p != null;
    }

    /// <summary>
    ///  快过时了请注意 之前的碰撞添加加速效果，已经改为和宠物无关
    ///   （在PlayerCharacterColliderController.cs下的DealWithCollideSpeedImpact方法）
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public PetAddSkillData GetPetSkill(PetData data)
    {
        PetAddSkillData dt = null;

        // A pet whose physicalName is jeep gets no added skill. For any other pet, AddSkillID is
        // converted to an int and looked up together with the pet's level.
        if (data != null && !data.physicalName.Equals("jeep"))
        {
            dt =petAddSkillConfig.GetPetAddSkillDataByIdAndLevel(Convert.ToInt32(data.AddSkillID),data.level);
        }

        return dt;
    }

    public PetAddSkillData GetPetAddSkillDataByIdAndLevel(int id, int level)
    {
        return petAddSkillConfig.GetPetAddSkillDataByIdAndLevel(id, level);
    }

    public PetConstSkillData GetPetConstSkillDataById(int id)
    {
        // Id 0 returns null without consulting the config.
        if (id == 0)
        {
            return null;
        }
        return petConstSkillConfig.GetPetConstSkillDataById(id);
    }

    /// <summary>
    /// 得到宠物的数量
    /// </summary>
    /// <returns></returns>
    public int GetPetCount()
    {
        return petDataList.Count;
    }

    /// <summary>
    /// 得到宠物配置
    /// </summary>
    /// <returns></returns>
    public PetConfig GetPetConfig()
    {
        return petConfig;
    }

    public struct PetXmlData
    {
        public UInt64 uid;
        public int id;
        public int level;
        public bool isChecked;
    }
}
