using UnityEngine;
///////////////////////////////////////////
// CharacterManager 술래 스킨과 숨는 팀 사물 선택
///////////////////////////////////////////
public class CharacterManager : MonoBehaviour
{
    public static CharacterManager CM;
    public int SelectChar = 1;

    // 맵별 사물 수 (LangManager 사물 이름 수)
    static readonly int[] ItemCount = { 59, 62, 44, 70, 58, 61, 58, 53, 53, 58 };

    void Awake()
    {
        CM = this;
    }

    public int getItemSkin()
    {
        return Random.Range(1, ItemCount[GameManager.GM.MM.Type] + 1);
    }

    // 지난 사물과 다른 사물
    public int getItemSkin(int last)
    {
        int n = getItemSkin();
        while (n == last)
        {
            n = getItemSkin();
        }
        return n;
    }
}
