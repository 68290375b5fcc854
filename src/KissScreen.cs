/*
 * Runs a scripted scene: a coroutine waits, moves the camera, shows a prompt and waits for a left
 * click, after which Update pulls two head Rigidbodies together each frame and, two seconds later,
 * lets any key or click load the next scene. _isKissing and _canContinue are the handoff between
 * the coroutine and Update.
 */
using System.Collections;
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Random = System.Random;

public class KissScreen : MonoBehaviour
{
    [SerializeField] private Camera _mainCamera;
    public float kissForce = 150;

    public Rigidbody maryJaneHead;
    public Rigidbody poopyHead;
    public Transform kissTarget;
    private bool _isKissing;
    private bool _canContinue;
    public GameObject pressToKiss;
    public GameObject smoochText;
    public ParticleSystem hearts;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(3);
        _mainCamera.transform.position = new Vector3(0, 1.43f, -5.6f);
        _mainCamera.transform.eulerAngles = new Vector3(6, 0, 0);
        yield return new WaitForSeconds(1.25f);
        pressToKiss.gameObject.SetActive(true);
        
        while (!_isKissing)
        {
            if (Mouse.current.leftButton.wasPressedThisFrame)
            {
                _isKissing = true;
            }

            // Polled once per frame; the click sets _isKissing, which Update acts on from the next
            // frame.
            yield return null;
        }

        pressToKiss.gameObject.SetActive(false);
        smoochText.SetActive(true);
        yield return new WaitForSeconds(2);
        _canContinue = true;
    }

    private void Update()
    {
        if (_isKissing)
        {
            HandleKiss();
        }

        if (!_canContinue)
        {
            return;
        }
        if (_isKissing)
        {
            // The dolly stops at z = -3: from -5.6 at 0.25 units per second it takes about 10.4 s.
            if (_mainCamera.transform.position.z < -3)
            {
                _mainCamera.transform.position += _mainCamera.transform.forward * (0.25f * Time.deltaTime);
            }
            if (Keyboard.current.anyKey.wasPressedThisFrame || Mouse.current.leftButton.wasPressedThisFrame || Mouse.current.rightButton.wasPressedThisFrame)
            {
                // With lastChapterUnlocked above 2 it goes to scene index 3; otherwise to scene 0
                // with the flag that opens chapter select there.
                if (ChapterController.lastChapterUnlocked > 2)
                {
                    UnityEngine.SceneManagement.SceneManager.LoadScene(3);
                }
                else
                {
                    ChapterController.autoLoadChapterSelectFromMenu = true;
                    UnityEngine.SceneManagement.SceneManager.LoadScene(0);
                }
            }
        }
    }

    void HandleKiss()
    {
        Vector3 maryForce = kissTarget.position - maryJaneHead.transform.position;
        // Plain continuous force scaled by frame time: kissForce 150 at 60 fps gives 2.5 per frame
        // toward kissTarget.
        maryJaneHead.AddForce((maryForce.normalized * (kissForce * Time.deltaTime)));
        Vector3 poopyForce = kissTarget.position - poopyHead.transform.position;
        poopyHead.AddForce(poopyForce.normalized * (kissForce * Time.deltaTime));
        Vector3 lookAt = poopyHead.transform.position - maryJaneHead.transform.position;
        // Rotations are set directly each frame so the two heads face each other, overriding
        // physics rotation.
        maryJaneHead.transform.rotation = Quaternion.LookRotation(lookAt.normalized);
        poopyHead.transform.rotation = Quaternion.LookRotation(-lookAt.normalized);

        hearts.gameObject.SetActive(true);

        if (Vector3.Distance(poopyHead.transform.position, maryJaneHead.transform.position) < 1)
        {
            hearts.EnableEmission();
        }
        else
        {
            hearts.DisableEmission();
        }
    }
}
