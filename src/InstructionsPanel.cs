using UnityEngine;

/// <summary>
/// The shooting tutorial: one object per task, shown one at a time in order, and an extra step
/// after the first stop. Completing or skipping the tasks finishes the tutorial for good.
/// </summary>
public class InstructionsPanel : MonoBehaviour
{
    private const string TUTORIAL_FINISHED_KEY = "tutorialFinished";

    [SerializeField] private GameObject[] tasks;
    [SerializeField] private GameObject extraStep;

    public bool tutorialFinished { get; private set; }

    /// <summary>
    /// -1 while no task is shown.
    /// </summary>
    private int currentTask = -1;
    private bool extraStepDue;
    private System.Action onSkip;

    void Awake()
    {
        tutorialFinished = PlayerPrefs.GetInt(TUTORIAL_FINISHED_KEY, 0) == 1;
    }

    public void ShowTasks(System.Action onSkip)
    {
        this.onSkip = onSkip;
        currentTask = 0;
        extraStepDue = true;
        ShowCurrentTask();
    }

    public int GetCurrentTask()
    {
        return currentTask;
    }

    /// <summary>
    /// Moves on to the next task; after the last one the tutorial is finished.
    /// </summary>
    public void CompletedTask(int task)
    {
        currentTask = task + 1;
        if (currentTask >= tasks.Length)
        {
            currentTask = -1;
            SetFinished();
        }
        ShowCurrentTask();
    }

    /// <summary>
    /// A cancelled touch undoes the press, so the tasks start again from the first one.
    /// </summary>
    public void ResetCurrentTask()
    {
        if (currentTask > 0)
        {
            currentTask = 0;
            ShowCurrentTask();
        }
    }

    /// <summary>
    /// Shown only after tasks were shown in this level and not skipped.
    /// </summary>
    public void ShowExtraStep()
    {
        if (extraStepDue)
        {
            extraStepDue = false;
            extraStep.SetActive(true);
        }
    }

    public void HideExtraStep()
    {
        extraStep.SetActive(false);
    }

    public void HideTasks()
    {
        currentTask = -1;
        ShowCurrentTask();
        HideExtraStep();
    }

    /// <summary>
    /// The skip button: ends the tutorial and tells the guide.
    /// </summary>
    public void SkipTasks()
    {
        extraStepDue = false;
        SetFinished();
        HideTasks();
        if (onSkip != null)
        {
            onSkip();
        }
    }

    private void ShowCurrentTask()
    {
        for (int i = 0; i < tasks.Length; i++)
        {
            tasks[i].SetActive(i == currentTask);
        }
    }

    private void SetFinished()
    {
        tutorialFinished = true;
        PlayerPrefs.SetInt(TUTORIAL_FINISHED_KEY, 1);
        PlayerPrefs.Save();
    }
}
