/*
 * Gives a button a visual press: Awake records each assigned transform's local position, Down
 * plays the button sound and lowers every non-null object by offset, and Up puts them back at the
 * recorded positions.
 */
using UnityEngine;

public class ButtonAni : MonoBehaviour
{
    public Transform[] objs;

    public float offset;

    private Vector3[] initPosArr;

    private void Awake()
    {
        // Sized to match objs so the indices line up; null entries keep a zero vector and are
        // skipped later as well.
        initPosArr = new Vector3[objs.Length];
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] != null)
            {
                initPosArr[i] = objs[i].localPosition;
            }
        }
    }

    public void Down()
    {
        SoundMgr.Instance.PlayBtnSound();
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] != null)
            {
                objs[i].localPosition = initPosArr[i] - Vector3.up * offset;
            }
        }

    }
    public void Up()
    {
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] != null)
            {
                objs[i].localPosition = initPosArr[i];
            }
        }
    }
}
