using UnityEngine;

public class AnimationController : BaseObject 
{
    /// <summary>
    /// Последний воспроизведённый клип
    /// </summary>
	public string curClipName;
    private bool isStop;
    private bool isFramePassed;
    // Use this for initialization
    void Start() 
    {
        isStop = false;
        isFramePassed = false;
        curClipName = "Walk1";
	}

    void Update()
    {
        // прежде чем перейти на стоп анимацию необходимо выждать один кадр на старом клипе
        if (isStop)
        {
            if (!isFramePassed)
            {
                isFramePassed = true;                
            }
            else
            {
                StopAnimation();
                isStop = false;
                isFramePassed = false;
            }
        }
    }
        
    /// <summary>
    /// Включение анимации
    /// </summary>
    /// <param name="clipName">Имя анима</param>
    /// <param name="animSpeed">Скорость анимы</param>
    public bool StartAnimation(string clipName, float animSpeed)
    {
        // Returns false only for a missing clip that is not the current one; the current clip is
        // played again with the new speed.
        if (animation.GetClip(clipName) == null || curClipName == clipName)
        {
            if (curClipName != clipName)
            {
                return false;                
            }
        }

        animation.Play(clipName);
        animation[clipName].speed = animSpeed;

        curClipName = clipName;
        return true;
    }

    /// <summary>
    /// Пауза на анимации (перенос на первый фрейм)
    /// </summary>
    public void PauseAnimation()
    {                
        SetAnimationOnStart();        
        // Update stops the animation on its second call after this, once the reset time has been
        // shown.
        isStop = true;
        isFramePassed = false;
    }

    /// <summary>
    /// Остановка анимации
    /// </summary>
    public void StopAnimation()
    {
        animation.Stop();
    }

    public void RestartAnimation()
    {
        animation.Play(curClipName);
    }

    public void SetAnimationOnStart()
    {
        // Applies only when curClipName names a clip in this animation.
        if (animation[curClipName] != null)
        {
            animation[curClipName].time = 0.18333334f;
        }
    }
}
