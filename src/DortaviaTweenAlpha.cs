/*
 * Fades the target by driving a TweenAlpha component on it, taking the start and end alpha from
 * the x of fromPos and toPos. play first runs the base play, then reuses or adds the component. It
 * sets easing, time scale, delay and duration and plays the component from the beginning. The
 * component's finish callback leads to onFinishHandle.
 */
using UnityEngine;

public class DortaviaTweenAlpha : DortaviaTweenBase
{
    public DortaviaTweenAlpha(GameObject ob,float _duration):base(ob,_duration){
    }
    //播放动画
    public override void play()
    {
        if(!enabled)
            return ;
        base.play();
        addTween(this);
        _playUI();
    }
    public void setAlphaValue(float f){
        if(posTween != null){
            posTween._value = f;
            // Setting alpha to exactly 1 also disables the component, so it stops driving the
            // value.
            if(f == 1){
                posTween.enabled = false;
            }
        }
    }

    protected override void onFinishHandle()
    {
        removeTween(this);
        delFinish(posTween);
        base.onFinishHandle();
    }

    private TweenAlpha posTween;
    private void _playUI()
    {
        if(posTween != null)
        {
            delFinish(posTween);
        }
        if (target.GetComponent<TweenAlpha>() == null)
        {
            posTween = target.AddComponent<TweenAlpha>();
        }
        else
        {
            posTween = target.GetComponent<TweenAlpha>();
        }
        resetTweenMethod(posTween);
        addFinish(posTween);
        posTween.enabled = true;
        posTween.delay = delay;
        posTween.from = fromPos.x;
        posTween.to = toPos.x;

        posTween.duration = duration;
        posTween.ResetToBeginning();
        posTween.PlayForward();
    }
    public override void stop()
    {
        base.stop();
        if(posTween != null)
            posTween.enabled = false;
        delFinish(posTween);
    }
}
