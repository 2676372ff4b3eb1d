/// <summary>
/// Holds one constant pet skill row: its localized names and descriptions, with its numbers kept
/// together as one text value.
/// </summary>
public class PetConstSkillData {
    public int id;
    public string name_chij;
    public string name_chif;
    public string name_eng;
    public string name_jap;
    public string name_kor;
    public string des_chij;
    public string des_chif;
    public string des_eng;
    public string des_jap;
    public string des_kor;
    public string nums;
    public PetConstSkillData() {
    }
}
