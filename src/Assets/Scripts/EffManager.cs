/*
 * Plays pooled hit, player-hit, gold and experience effects at a given position, reusing idle
 * instances before spawning new ones. The static EM is assigned in Start, so callers can reach it
 * only after that has run. EffLoad maps a type code from 0 to 3 to one parent Transform that acts
 * as its pool, and scans that parent's children for one whose ParticleSystem is not playing and
 * restarts it at pos. When no child is idle, or the pool is empty, EffIns loads the matching
 * prefab from Resources, places it at pos and parents it under the pool so later calls can reuse
 * it.
 */
using UnityEngine;
///////////////////////////////////////////
// EffManager 이펙트 관리자
///////////////////////////////////////////
public class EffManager : MonoBehaviour
{
    public static EffManager EM;
    /// <summary>
    /// Pool parents for type codes 0, 1, 2 and 3 in that order; each child needs a ParticleSystem,
    /// and new children are added by EffIns.
    /// </summary>
    public Transform Hit;
    public Transform HitPlayer;
    public Transform Gold;
    public Transform Exp;

    // Use this for initialization
    void Start ()
    {
        EM = this;
    }

    // 이펙트 로드
    public void EffLoad(int type, int count, Vector3 pos)
    {
        // Type codes outside 0 to 3 fall through every branch and show nothing; count is only read
        // by types 2 and 3.
        if (type == 0)
        {
            if (Hit.childCount > 0)
            {
                bool isSet = false;
                for (int i = 0; i < Hit.childCount; i++)
                {
                    Transform HitChild = Hit.GetChild(i);
                    if (!HitChild.GetComponent<ParticleSystem>().isPlaying)
                    {
                        HitChild.position = pos;
                        HitChild.GetComponent<ParticleSystem>().Play();
                        HitChild.GetComponent<AudioSource>().Play();
                        // Hit effects carry a nested ParticleSystem on their first child. It stays
                        // stopped while GameManager.GM.GameTimes is 64 or less, and above that it
                        // is restarted from the beginning, e.g. 65 stops and replays it.
                        ParticleSystem TimeEff = HitChild.GetChild(0).GetComponent<ParticleSystem>();
                        if (GameManager.GM.GameTimes <= 64) TimeEff.Stop();
                        else
                        {
                            if (TimeEff.isPlaying) TimeEff.Stop();
                            TimeEff.Play();
                        }
                        isSet = true;
                        // Setting i to childCount ends the loop after the first idle child, so one
                        // call reuses at most one instance.
                        i = Hit.childCount;
                    }
                }
                // Every child is busy, so the pool grows by one.
                if (!isSet)
                {
                    EffIns(type, count, pos);
                }
            }
            else
            {
                EffIns(type, count, pos);
            }
        }
        else if (type == 1)
        {
            if (HitPlayer.childCount > 0)
            {
                bool isSet = false;
                for (int i = 0; i < HitPlayer.childCount; i++)
                {
                    if (!HitPlayer.GetChild(i).GetComponent<ParticleSystem>().isPlaying)
                    {
                        HitPlayer.GetChild(i).position = pos;
                        HitPlayer.GetChild(i).GetComponent<ParticleSystem>().Play();
                        HitPlayer.GetChild(i).GetComponent<AudioSource>().Play();
                        isSet = true;
                        i = HitPlayer.childCount;
                    }
                }
                if (!isSet)
                {
                    EffIns(type, count, pos);
                }
            }
            else
            {
                EffIns(type, count, pos);
            }
        }
        else if (type == 2)
        {
            if (Gold.childCount > 0)
            {
                bool isSet = false;
                for (int i = 0; i < Gold.childCount; i++)
                {
                    if (!Gold.GetChild(i).GetComponent<ParticleSystem>().isPlaying)
                    {
                        Gold.GetChild(i).GetComponent<Goldeff>().Setting(count);
                        Gold.GetChild(i).position = pos;
                        Gold.GetChild(i).GetComponent<AudioSource>().Play();
                        isSet = true;
                        i = Gold.childCount;
                    }
                }
                if (!isSet)
                {
                    EffIns(type, count, pos);
                }
            }
            else
            {
                EffIns(type, count, pos);
            }
        }
        else if (type == 3)
        {
            if (Exp.childCount > 0)
            {
                bool isSet = false;
                for (int i = 0; i < Exp.childCount; i++)
                {
                    if (!Exp.GetChild(i).GetComponent<ParticleSystem>().isPlaying)
                    {
                        // Expeff.Setting caps particles at count / 3 with integer division (10
                        // gives 3), starts playback and credits count experience through
                        // GameManager. Each call therefore adds experience whether the instance is
                        // reused or newly made.
                        Exp.GetChild(i).GetComponent<Expeff>().Setting(count);
                        Exp.GetChild(i).position = pos;
                        isSet = true;
                        i = Exp.childCount;
                    }
                }
                if (!isSet)
                {
                    EffIns(type, count, pos);
                }
            }
            else
            {
                EffIns(type, count, pos);
            }
        }
    }

    // 이펙트 생성
    void EffIns(int type, int count, Vector3 pos)
    {
        if (type == 0)
        {
            GameObject eff = Instantiate(Resources.Load("Eff/Hit"), pos, Quaternion.identity) as GameObject;
            eff.transform.parent = Hit;
            eff.GetComponent<ParticleSystem>().Play();
        }
        else if (type == 1)
        {
            GameObject eff = Instantiate(Resources.Load("Eff/HitPlayer"), pos, Quaternion.identity) as GameObject;
            eff.transform.parent = HitPlayer;
            eff.GetComponent<ParticleSystem>().Play();
        }
        else if (type == 2)
        {
            GameObject eff = Instantiate(Resources.Load("Eff/GoldEff"), pos, Quaternion.identity) as GameObject;
            // Gold and experience instances are tilted -90 degrees on X; hit instances keep the
            // identity rotation.
            eff.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            eff.GetComponent<Goldeff>().Setting(count);
            eff.transform.parent = Gold;
        }
        else if (type == 3)
        {
            GameObject eff = Instantiate(Resources.Load("Eff/ExpEff"), pos, Quaternion.identity) as GameObject;
            eff.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
            eff.GetComponent<Expeff>().Setting(count);
            eff.transform.parent = Exp;
        }
    }
}
