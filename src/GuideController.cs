/*
 * Connects tutorial progress to ball and touch events. Start finds the instructions panel and the
 * ball, completes the aim step when the ball is shot, and shows an extra step the first time the
 * ball stops. Each Complete method advances the panel only when its current task equals that
 * step's enum value, with SHOTPRESS being 0 and SHOTDRAG 1.
 */
using UnityEngine;

public class GuideController : MonoBehaviour {
	public enum InstructionStep { SHOTPRESS, SHOTDRAG};
	InstructionsPanel instructions;
    private bool taskSkip;

    private TheBall ball;

	void Start () {
        instructions = FindObjectOfType<InstructionsPanel>();
        ball = FindObjectOfType<TheBall>();
        ball.onShotCallback += () => 
		{
			CompleteAim();
		};
        ball.onStopCallback += showExtraTask;
	}
		
	// Update is called once per frame
	void Update () {
        if (taskSkip)
        {
            return;
        }
    }

	public void ShouldLoadGuide()
	{
        if (instructions != null && ! instructions.tutorialFinished)
        {
            // SkipTasks is handed to the panel as the callback that sets taskSkip.
            instructions.ShowTasks(SkipTasks);
        }
    }

    private void SkipTasks()
    {
        Debug.Log("SkipTasks");
        taskSkip = true;
    }

    void showExtraTask()
	{
        InGameGui.instance.CameraPanFinishedGuide();
        instructions.ShowExtraStep ();
        // Unsubscribing here makes the extra step appear only on the first stop.
        ball.onStopCallback -= showExtraTask;
    }

    void CompletedTask(int task){
		if (instructions != null && ! instructions.tutorialFinished)
        {
            instructions.CompletedTask(task);
        }
	}

	public void CompletePressDown()
	{
		if (instructions != null && instructions.GetCurrentTask() == (int) InstructionStep.SHOTPRESS)
		{
			CompletedTask ((int) InstructionStep.SHOTPRESS);
        }
	}
	public void CompleteAim()
	{
        if (instructions != null && instructions.GetCurrentTask() == (int) InstructionStep.SHOTDRAG)
		{
			CompletedTask ((int) InstructionStep.SHOTDRAG);
        }
	}
	public void CancelTouch()
	{
		if (instructions != null)
		{
			instructions.ResetCurrentTask ();
        }
	}

    private void OnDestroy()
    {
        if (instructions != null)
        {
            instructions.HideTasks();
        }
    }

    public void HideExtraStep()
    {
        if (instructions != null)
        {
            instructions.HideExtraStep();
        }
    }

    public bool isShotBlocked()
    {
        return false;
    }

    public bool isCameraBlocked()
    {
        // Camera movement is held back while either shot step is the current task.
        return instructions != null && (instructions.GetCurrentTask() == (int) InstructionStep.SHOTDRAG || instructions.GetCurrentTask() == (int) InstructionStep.SHOTPRESS);
    }
}
