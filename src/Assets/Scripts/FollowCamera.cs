/*
 * Drives a spectator camera and keeps the AL marker at the point it is centered on. With a Target,
 * Update locks the camera Low units above the target, copies its pitch and yaw, and moves AL to
 * the target's parent. Without one, ALPosition, repeated every 0.3 seconds from Start, places AL
 * where the screen center meets the Land layer. RandomView can jump the camera to a random member
 * of GameManager.GM.Hider.
 */
using UnityEngine;
///////////////////////////////////////////
// FollowCamera 관전 카메라 컨트롤 클래스
///////////////////////////////////////////
public class FollowCamera : MonoBehaviour
{
    public Transform Target;    // 추적할 타겟
    public Transform AL;        // 관전자 센터
    public float Low;           // 카메라 높이
    
    void Start()
    {
        InvokeRepeating("ALPosition", 0.3f, 0.3f);
    }

    // 화살표 회전일을 위한 중앙 위치
    void ALPosition()
    {
        if (Target == null)
        {
            RaycastHit info = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
            // The ray runs from the main camera through the screen center for at most 20 units and
            // hits only the Land layer.
            if (Physics.Raycast(ray, out info, 20, 1 << LayerMask.NameToLayer("Land")))
            {
                // 히트스캔
                Vector3 v = ray.origin + ray.direction * (info.distance - 0.1f);
                // AL stops 0.1 units short of the hit along the ray, e.g. a hit at distance 12
                // puts it 11.9 units from the ray origin.
                AL.position = v;
            }
            else
            {
                // With no ground within range, AL drops to 7 units straight below the camera.
                AL.position = new Vector3(transform.position.x, transform.position.y - 7, transform.position.z);
            }
        }
    }

    // 관전 카메라 위치 및 각도 조정
    void Update()
    {
        if (Target != null)
        {
            transform.position = new Vector3(Target.position.x, Target.position.y + Low, Target.position.z);
            AL.position = Target.parent.position;
            // Roll is forced to zero so the view stays level.
            transform.rotation = Quaternion.Euler(new Vector3(Target.rotation.eulerAngles.x, Target.rotation.eulerAngles.y, 0));
        }
    }

    // 랜덤한 정찰 카메라(4방향)
    public void RandomView()
    {
        if (Target == null)
        {
            // Integer Random.Range excludes the upper bound, so Rand is 0 to 3, and 0 takes the
            // last branch.
            int Rand = Random.Range(0, 4);
            Transform SecretView = GameManager.GM.Hider.GetChild(Random.Range(0, GameManager.GM.Hider.childCount));
            if (!SecretView.GetComponent<Player_Controller>().secret)
            {
                // Each case puts the camera 8 units up and 4 units to one side of the hider,
                // pitched 60 degrees down and yawed to face it, e.g. Rand 1 sits at -4 on Z with
                // yaw 0, looking along +Z back at the hider.
                if (Rand == 1)
                {
                    transform.position = SecretView.position + new Vector3(0, 8, -4);
                    transform.rotation = Quaternion.Euler(new Vector3(60, 0, 0));
                }
                else if (Rand == 2)
                {
                    transform.position = SecretView.position + new Vector3(0, 8, 4);
                    transform.rotation = Quaternion.Euler(new Vector3(60, 180, 0));
                }
                else if (Rand == 3)
                {
                    transform.position = SecretView.position + new Vector3(4, 8, 0);
                    transform.rotation = Quaternion.Euler(new Vector3(60, 270, 0));
                }
                else
                {
                    transform.position = SecretView.position + new Vector3(-4, 8, 0);
                    transform.rotation = Quaternion.Euler(new Vector3(60, 90, 0));
                }
            }
            else
            {
                // A hider marked secret gets one more random pick, which may be the same child
                // again.
                SecretView = GameManager.GM.Hider.GetChild(Random.Range(0, GameManager.GM.Hider.childCount));
                if (!SecretView.GetComponent<Player_Controller>().secret)
                {
                    if (Rand == 1)
                    {
                        transform.position = SecretView.position + new Vector3(0, 8, -4);
                        transform.rotation = Quaternion.Euler(new Vector3(60, 0, 0));
                    }
                    else if (Rand == 2)
                    {
                        transform.position = SecretView.position + new Vector3(0, 8, 4);
                        transform.rotation = Quaternion.Euler(new Vector3(60, 180, 0));
                    }
                    else if (Rand == 3)
                    {
                        transform.position = SecretView.position + new Vector3(4, 8, 0);
                        transform.rotation = Quaternion.Euler(new Vector3(60, 270, 0));
                    }
                    else
                    {
                        transform.position = SecretView.position + new Vector3(-4, 8, 0);
                        transform.rotation = Quaternion.Euler(new Vector3(60, 90, 0));
                    }
                }
                else
                {
                    // If the second pick is also secret, the camera stays where it was and only a
                    // message is shown.
                    ViewManager.VM.Info.addText(LangManager.LM.getLang("secview"), 5);
                }
            }
        }
    }
}
