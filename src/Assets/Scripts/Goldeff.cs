using UnityEngine;
///////////////////////////////////////////
// Goldeff 골드 습득 이펙트
///////////////////////////////////////////
public class Goldeff : MonoBehaviour
{
    public GameObject Counter;

    // 골드양에 따른 파티클 계산, 골드는 카운터가 더한다
    public void Setting(int count)
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        ps.maxParticles = count / 3;
        ps.Play();
        GameObject g = Instantiate(Counter, transform) as GameObject;
        g.GetComponent<Object_UIGold>().Setting(count);
    }
}
