using UnityEngine;

public class DortaviaTweenBarValue : DortaviaTweenBase
{
    private DortaviaProgressBar bar;
    private int frame_n;
    private int total_frame;

    public DortaviaTweenBarValue(GameObject ob, float _duration) : base(ob, _duration)
    {
    }
    //播放动画
    public override void play()
    {
        if (!enabled)
            return;
        base.play();
        bar = target.GetComponent<DortaviaProgressBar>();
        bar.setValue(fromPos.x);

        addTween(this);
        target.SetActive(true);
        total_frame = 0;
        // The old frame listener is removed before a new one is added, so a replay never runs two.
        TimeManager.Instance().removeFrameListener (frame_n);
        frame_n = TimeManager.Instance().addFrameListener(_playFrame, "DortaviaTweenBarValue", new object[] { });
    }
    private void _playFrame(params object[] args)
    {
        total_frame++;
        // Duration is counted in frames. For 0.5 s at 30 fps, play sets from.x, then it takes 14
        // steps of (to.x - from.x) / 15 and lands on to.x on frame 15. Each step adds to the bar's
        // current value.
        if (total_frame >= duration * DortaviaEngConfig.targetFrameRate)
        {
            bar.setValue(toPos.x);
            onFinishHandle();
            return;
        }
        float vv = bar.value;

        Vector3 pos = toPos;
        float n = (pos.x - fromPos.x) / ((duration * DortaviaEngConfig.targetFrameRate));
        bar.setValue(vv + n);


        DortaviaEvent evt = new DortaviaEvent(DortaviaEventEnum.onProgressEvent);
        evt.data = bar.value;
        dispatchEvent(evt);
    }
    protected override void onFinishHandle()
    {
        removeTween(this);
        TimeManager.Instance().removeFrameListener(frame_n);
        base.onFinishHandle();
    }
    public override void stop()
    {
        base.stop();
        TimeManager.Instance().removeFrameListener(frame_n);
    }
}
