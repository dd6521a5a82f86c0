/*
 * Drives a leaderboard panel. coAnimIn fades in the title, background, menu button and a status
 * message in the fifth row, then asks Leaderboard.TopTen for scores with a success and an error
 * callback. On success coShowScores fades the message out, fills up to ten parallel name and score
 * rows and fades in the scores heading; on error coScoresFailed shows the error text in that same
 * row. Pressing the menu button fades everything out and starts MainMenu.coMoveScreen(false). The
 * button's enabled flag is shared state: it turns on only after the fade-in and off as soon as
 * closing begins, and coShowScores stops if it finds it off.
 */
using System;
using System.Collections;
using UnityEngine;

public class ScoresMenu : MonoBehaviour
{
    private Transform m_Transform;
    private tk2dButton m_MenuButton;
    private tk2dSprite m_Title;
    private tk2dSlicedSprite m_BGBox;
    private tk2dTextMesh m_ScoresTitle;
    private tk2dTextMesh[] m_PreviousScoreTexts;
    private tk2dTextMesh[] m_PreviousScoreTextScores;
    
    /// <summary>
    /// Each element is set to alpha 0 before its renderer is enabled, so it fades up from
    /// invisible; every fade lasts 0.4 s.
    /// </summary>
    public IEnumerator coAnimIn()
    {
        cachedTitle.color = new Color(cachedTitle.color.r, cachedTitle.color.g, cachedTitle.color.b, 0f);
        cachedTitle.cachedRenderer.enabled = true;
        cachedMenuButton.color = new Color(cachedMenuButton.color.r, cachedMenuButton.color.g, cachedMenuButton.color.b, 0f);
        cachedMenuButton.Show();
        cachedBGBox.color = new Color(cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 0f);
        cachedBGBox.cachedRenderer.enabled = true;
        // Row index 4 doubles as the status line while the request is pending.
        cachedPreviousScoreTexts[4].text = "Checking Scores, \nPlease Wait...";
        cachedPreviousScoreTexts[4].color = new Color(cachedPreviousScoreTexts[4].color.r, cachedPreviousScoreTexts[4].color.g, cachedPreviousScoreTexts[4].color.b, 0f);
        // Commit applies the new text before the row is shown.
        cachedPreviousScoreTexts[4].Commit();
        cachedPreviousScoreTexts[4].cachedRenderer.enabled = true;
        cachedPreviousScoreTexts[4].PlayColourAnimation(cachedPreviousScoreTexts[4].color.r, cachedPreviousScoreTexts[4].color.g, cachedPreviousScoreTexts[4].color.b, 1f, 0.4f);
        cachedTitle.PlayColourAnimation(cachedTitle.color.r, cachedTitle.color.g, cachedTitle.color.b, 1f, 0.4f);
        cachedBGBox.PlayColourAnimation(cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 1f, 0.4f);
        // Waits only on the button fade; the other fades started above run alongside it for the
        // same 0.4 s.
        yield return StartCoroutine(cachedMenuButton.coColour(cachedMenuButton.color.r, cachedMenuButton.color.g, cachedMenuButton.color.b, 1f, 0.4f));
        // coShowScores reads this flag, so rows get filled only if the panel was not closed in the
        // meantime.
        cachedMenuButton.enabled = true;
        // The request goes out only after the fade-in, and its result arrives through one of the
        // two callbacks below.
        Leaderboard.TopTen(GetScoresSuccess, GetScoresError);
    }

    private void MainMenuPressed(tk2dButton sender)
    {
        StartCoroutine(coMainMenuPressed());
    }

    private IEnumerator coMainMenuPressed()
    {
        // Disabling first blocks further presses and tells a pending coShowScores to skip filling
        // the rows.
        cachedMenuButton.enabled = false;
        foreach (tk2dTextMesh text in cachedPreviousScoreTexts)
            text.PlayColourAnimation(text.color.r, text.color.g, text.color.b, 0f, 0.4f);
        foreach (tk2dTextMesh text in cachedPreviousScoreTextScores)
            text.PlayColourAnimation(text.color.r, text.color.g, text.color.b, 0f, 0.4f);
        cachedTitle.PlayColourAnimation(cachedTitle.color.r, cachedTitle.color.g, cachedTitle.color.b, 0f, 0.4f);
        cachedBGBox.PlayColourAnimation(cachedBGBox.color.r, cachedBGBox.color.g, cachedBGBox.color.b, 0f, 0.4f);
        // The heading is visible only after scores have loaded; its alpha is forced to 1 so the
        // fade starts from fully opaque.
        if (cachedScoresTitle.cachedRenderer.enabled)
        {
            cachedScoresTitle.color = new Color(cachedScoresTitle.color.r, cachedScoresTitle.color.g, cachedScoresTitle.color.b, 1f);
            cachedScoresTitle.PlayColourAnimation(cachedScoresTitle.color.r, cachedScoresTitle.color.g, cachedScoresTitle.color.b, 0f, 0.4f);
        }
        // Waits on the button fade, which lasts as long as the others, before renderers are
        // hidden.
        yield return StartCoroutine(cachedMenuButton.coColour(cachedMenuButton.color.r, cachedMenuButton.color.g, cachedMenuButton.color.b, 0f, 0.4f));
        cachedMenuButton.Hide();
        cachedTitle.cachedRenderer.enabled = false;
        cachedBGBox.cachedRenderer.enabled = false;
        foreach (tk2dTextMesh text in cachedPreviousScoreTexts)
            text.cachedRenderer.enabled = false;
        // Hands control to the MainMenu found at that scene path; this throws if the object is
        // absent.
        StartCoroutine(GameObject.Find("MainMenuScene/MainMenu").GetComponent<MainMenu>().coMoveScreen(false));
    }

    /// <summary>
    /// Called back by Leaderboard.TopTen; the display work runs as a coroutine on this component.
    /// </summary>
    private void GetScoresSuccess(LeaderboardScore[] data)
    {
        StartCoroutine(coShowScores(data));
    }

    private void GetScoresError(string error)
    {
        StartCoroutine(coScoresFailed(error));
    }

    private IEnumerator coShowScores(LeaderboardScore[] scores)
    {
        // The status message is faded out before any row is filled, because it occupies row index
        // 4.
        yield return StartCoroutine(cachedPreviousScoreTexts[4].coColour(cachedPreviousScoreTexts[4].color.r, cachedPreviousScoreTexts[4].color.g, cachedPreviousScoreTexts[4].color.b, 0f, 0.4f));
        // Stops here if the panel began closing while the scores were loading.
        if (!cachedMenuButton.enabled)
        {
            yield break;
        }
        string spaces = "             ";
        // Fills at most ten rows; with fewer scores the remaining rows are left untouched, and an
        // empty array shows only the heading.
        for (int i = 0; i < 10 && i < scores.Length; i++)
        {
            cachedPreviousScoreTexts[i].color = new Color(cachedPreviousScoreTexts[i].color.r, cachedPreviousScoreTexts[i].color.g, cachedPreviousScoreTexts[i].color.b, 0f);
            // Names containing a line break or the placeholder text checked below are replaced
            // before display.
            if (scores[i].name.Contains("\n"))
            {
                scores[i].name = "BLA";
            }
            if (scores[i].name.Contains("Uninitialized JsonData"))
            {
                scores[i].name = "ERROR";
            }
            // The tenth row gets one space fewer, so if ranks run 1 to 10, the two-digit rank
            // still leaves names in the same column.
            if (i == 9)
            {
                cachedPreviousScoreTexts[i].text = scores[i].rank + spaces.Substring(0, spaces.Length - 1) + scores[i].name;
            }
            else
            {
                cachedPreviousScoreTexts[i].text = scores[i].rank + spaces + scores[i].name;
            }
            cachedPreviousScoreTexts[i].Commit();
            cachedPreviousScoreTexts[i].cachedRenderer.enabled = true;
            // Concatenating with string.Empty turns the score into text.
            cachedPreviousScoreTextScores[i].text = string.Empty + scores[i].score;
            cachedPreviousScoreTextScores[i].Commit();
            cachedPreviousScoreTextScores[i].cachedRenderer.enabled = true;
            cachedPreviousScoreTexts[i].PlayColourAnimation(cachedPreviousScoreTexts[i].color.r, cachedPreviousScoreTexts[i].color.g, cachedPreviousScoreTexts[i].color.b, 1f, 0.4f);
            cachedPreviousScoreTextScores[i].PlayColourAnimation(cachedPreviousScoreTextScores[i].color.r, cachedPreviousScoreTextScores[i].color.g, cachedPreviousScoreTextScores[i].color.b, 1f, 0.4f);
        }
        // The heading fades in last, after every row has started its own fade.
        cachedScoresTitle.color = new Color(cachedScoresTitle.color.r, cachedScoresTitle.color.g, cachedScoresTitle.color.b, 0f);
        cachedScoresTitle.cachedRenderer.enabled = true;
        yield return StartCoroutine(cachedScoresTitle.coColour(cachedScoresTitle.color.r, cachedScoresTitle.color.g, cachedScoresTitle.color.b, 1f, 0.4f));
    }

    /// <summary>
    /// Fades the status row out, swaps in the error text, then fades it back in, so the text never
    /// changes while the row is visible.
    /// </summary>
    private IEnumerator coScoresFailed(string error)
    {
        yield return StartCoroutine(cachedPreviousScoreTexts[4].coColour(cachedPreviousScoreTexts[4].color.r, cachedPreviousScoreTexts[4].color.g, cachedPreviousScoreTexts[4].color.b, 0f, 0.4f));
        cachedPreviousScoreTexts[4].text = error;
        cachedPreviousScoreTexts[4].Commit();
        yield return StartCoroutine(cachedPreviousScoreTexts[4].coColour(cachedPreviousScoreTexts[4].color.r, cachedPreviousScoreTexts[4].color.g, cachedPreviousScoreTexts[4].color.b, 1f, 0.4f));
    }

    public Transform cachedTransform
    {
        get
        {
            if (m_Transform == null)
            {
                m_Transform = GetComponent<Transform>();
            }
            return m_Transform;
        }
    }

    public tk2dSprite cachedTitle
    {
        get
        {
            if (m_Title == null)
            {
                // Like the other child lookups here, a missing child makes GetComponent run on
                // null and throw.
                m_Title = cachedTransform.FindChild("Title").GetComponent<tk2dSprite>();
            }
            return m_Title;
        }
    }

    public tk2dButton cachedMenuButton
    {
        get
        {
            if (m_MenuButton == null)
            {
                // The press handler is attached only here, on a successful lookup, so the button
                // responds once this property has been read, which coAnimIn does. If the cached
                // button has been destroyed, Unity's null check reruns the lookup and the
                // subscription.
                m_MenuButton = cachedTransform.FindChild("MenuButtonTrans/MenuButton").GetComponent<tk2dButton>();
                m_MenuButton.ButtonPressedEvent += MainMenuPressed;
            }
            return m_MenuButton;
        }
    }

    public tk2dSlicedSprite cachedBGBox
    {
        get
        {
            if (m_BGBox == null)
            {
                m_BGBox = cachedTransform.FindChild("BGBox").GetComponent<tk2dSlicedSprite>();
            }
            return m_BGBox;
        }
    }

    public tk2dTextMesh cachedScoresTitle
    {
        get
        {
            if (m_ScoresTitle == null)
            {
                m_ScoresTitle = cachedTransform.FindChild("ScoresTitle").GetComponent<tk2dTextMesh>();
            }
            return m_ScoresTitle;
        }
    }

    public tk2dTextMesh[] cachedPreviousScoreTexts
    {
        get
        {
            // Rebuilt when null or empty; entries run in row order 1 to 10, and index i pairs with
            // index i of cachedPreviousScoreTextScores.
            if (m_PreviousScoreTexts == null || (m_PreviousScoreTexts != null && m_PreviousScoreTexts.Length == 0))
            {
                m_PreviousScoreTexts = new tk2dTextMesh[] {
                    cachedTransform.FindChild("PreviousScores/PreviousScore1").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore2").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore3").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore4").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore5").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore6").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore7").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore8").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore9").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/PreviousScore10").GetComponent<tk2dTextMesh>()
                };
            }
            return m_PreviousScoreTexts;
        }
    }

    public tk2dTextMesh[] cachedPreviousScoreTextScores
    {
        get
        {
            // Score column for each row, matched by index with cachedPreviousScoreTexts.
            if (m_PreviousScoreTextScores == null || (m_PreviousScoreTextScores != null && m_PreviousScoreTextScores.Length == 0))
            {
                m_PreviousScoreTextScores = new tk2dTextMesh[] {
                    cachedTransform.FindChild("PreviousScores/Score1").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score2").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score3").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score4").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score5").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score6").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score7").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score8").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score9").GetComponent<tk2dTextMesh>(),
                    cachedTransform.FindChild("PreviousScores/Score10").GetComponent<tk2dTextMesh>()
                };
            }
            return m_PreviousScoreTextScores;
        }
    }
}
