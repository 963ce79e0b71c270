using UnityEngine;

//Интерфейс задержек
public class Delay : MonoBehaviour {

    public delegate void Function();

    private float _time;
    private float curTime;
    private Function _deferredAction;

    void Update()
    {
        curTime += Time.deltaTime;

        // The action runs on the first frame the elapsed time exceeds the limit.
        if (curTime > _time) Now();
    }

    //Задать задержку
    public void addOperation(float time, Function action)
    {
        _time = time;
        curTime = 0f;
        _deferredAction = action;
    }

    //Добавить время к текущей задержке
    public void addTime(float time)
    {
        _time += time;
    }
    
    //Задержка выполняется - для кокаина
    public void Now()
    {
        // Pushes the limit out so Update can't trigger the action again before Destroy takes
        // effect at frame end.
        _time += 100f;

        if (_deferredAction != null) _deferredAction();

        Destroy(this);
    }

    //Задержка завершает действия - для молнии
    public void Cancel()
    {
        _time += 100f;
        // Dropping the action before Destroy means the timer ends without calling it.
        _deferredAction = null;
        Destroy(this);
    }
}
