using UnityEngine;
///////////////////////////////////////////
// Expeff 경험치 습득 이펙트
///////////////////////////////////////////
public class Expeff : MonoBehaviour
{
    // 경험치양에 따른 파티클 계산
    public void Setting(int count)
    {
        // Integer division, so 10 experience gives 3 particles and counts below 3 give 0.
        ParticleSystem ps = GetComponent<ParticleSystem>();
        ps.maxParticles = count / 3;
        ps.Play();
        GameManager.GM.addExp(count);
    }
}
