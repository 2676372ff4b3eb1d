/*
 * Abstract base for UI window managers: it defines empty virtual Init, Open, Reset, Close and
 * Destroy hooks that subclasses override as needed, and it can only be built through a subclass.
 */
using UnityEngine;

/// <summary>
/// UI창의 최 상위 부모 클래스, UI에서 기본적으로 제공할 기능을 담고 있다.
/// </summary>
public abstract class BaseUIMgr {

    protected BaseUIMgr(){

    }

    /// <summary>
    /// 초기화
    /// </summary>
    public virtual void Init() {

    }

    /// <summary>
    /// UI가 내부적으로 의존성을 가지는
    /// 인스턴스에 Result(결과값)for Visible(UI 창 보이기)
    /// </summary>
    public virtual void Open() {

    }

    /// <summary>
    /// UI가 내부적으로 가지고 있는 정보를 초기화해준다.
    /// </summary>
    public virtual void Reset() {

    }

    /// <summary>
    /// UI창을 닫는다.
    /// </summary>
    public virtual void Close() {

    }

    /// <summary>
    /// UI창을 제거한다.
    /// </summary>
    public virtual void Destroy() {

    }
}
