/*
 * Step resets a StepData's completion, pause and retry-parent flags, then reruns the step
 * coroutine until the step sets completeIn. Between runs it waits for as long as isPause stays
 * set.
 */
using System.Collections;
using UnityEngine;

public class QueueManager : BaseManager
{
    public delegate IEnumerator StepAction(StepData data);

    public QueueManager () : base()
    {
		
    }

    protected IEnumerator Step(StepAction e, StepData d)
    {
        d.completeIn = false;
        d.isPause = false;
        d.isRetryParent = false;
        while(!d.completeIn){
            yield return e(d);
            // pause
            if(d.isPause){
                Debug.Log("~~Step | pause");
                yield return new WaitWhile(() => d.isPause);
            }else{
                Debug.Log("~~Step | resume");
            }
        }
	}
}
