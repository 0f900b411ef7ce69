/*
 * Shows a floating score label that pops upward and counts its points. InitText writes the score,
 * with a "+" prefix for the bonus type, fires the "start" animator trigger and picks a random
 * colour from the list. It then calls JumpUp, which pushes the body with an impulse and adds the
 * points to the scene total. Awake must run before InitText, because it caches the Rigidbody2D and
 * Animator that InitText and JumpUp use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TextScoreInScene : MonoBehaviour
{
    public int score;
    public float timeBeforeFade;
    public Text scoreText;
    public Vector2 force;

    public float fade_time;
    private Animator _anim;
    public txtType _txtType;
    private Rigidbody2D _rigidbody;
    private int startID = Animator.StringToHash("start");

    public enum txtType
    {
        enemyScore,
        bonus
    }
    public List<Color> colors = new List<Color>();

    public Color GetColor()
    {
        // Random.Range with int arguments excludes the upper bound, so every index from 0 to
        // Count-1 can be drawn; an empty list makes the indexer throw.
        return colors[Random.Range(0, colors.Count)];
    }

    void Awake()
    {
        _rigidbody = GetComponent<Rigidbody2D>();
        _anim = GetComponent<Animator>();
    }

    public void InitText()
    {
        switch (_txtType)
        {
            case txtType.enemyScore:
                scoreText.text = score.ToString();
                break;
            case txtType.bonus:
                // A score of 50 shows "+50" for bonus and "50" for enemyScore.
                scoreText.text = "+" + score.ToString();
                break;
        }

        _anim.SetTrigger(startID);
        scoreText.color = GetColor();

        JumpUp();
    }


    IEnumerator FadeTo(float aTime)
    {
        float alpha = scoreText.color.a;
        yield return new WaitForSeconds(timeBeforeFade);
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColorText = scoreText.color;
            newColorText.a = Mathf.Lerp(alpha, 0, t);
            scoreText.color = newColorText;
            yield return null;
        }
        this.gameObject.SetActive(false);
    }



    public void SetActiveFalse()
    {
        gameObject.SetActive(false);
    }
    public void JumpUp()
    {
        _rigidbody.AddForce(force, ForceMode2D.Impulse);
        // The points are added each time JumpUp runs, so calling it twice counts the same score
        // twice.
        SceneController.Instance.AddScore(score);
    }

}
