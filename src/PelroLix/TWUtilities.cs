/*
 * Event argument types for reporting whether a process succeeded and how far it has got.
 * ProgressEventArgs stores a progress value and a done flag given at construction.
 * WWWProgressEventArgs overrides both getters to read the wrapped WWW live, so handlers see the
 * download's current state instead of its state when the event was made.
 * WWWMultiFileDownloadProgressEventArgs adds file counts and a user object on top of that.
 */
using System;
using UnityEngine;

namespace PelroLix
{
    /// <summary>
    /// 프로세스의 결과가 성공인지 아닌지를 전파하는 이벤트 개체.
    /// </summary>
    public class ResultEventArgs : EventArgs
    {
        /// <summary>
        /// ResultEventArgs 생성자
        /// </summary>
        /// <param name="result">프로세스의 성공 여부</param>
        public ResultEventArgs(bool result)
        {
            Result = result;
        }

        /// <summary>
        /// 프로세스의 결과
        /// </summary>
        public Boolean Result { get; private set; }
    }

    /// <summary>
    /// 진행도를 전파하는 이벤트 개체.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        private Boolean _isDone;

        /// <summary>
        /// ProgressEventArgs 생성자
        /// </summary>
        /// <param name="progress">진행을 나타내는 값</param>
        public ProgressEventArgs(float progress, bool isDone)
        {
            Progress = progress;
            IsDone = isDone;
        }

        /// <summary>
        /// 진행 중인 정도. 이 값은 0부터 1까지의 float 형 정수.
        /// </summary>
        public virtual float Progress { get; protected set; }

        /// <summary>
        /// 진행 중인 프로세스가 완료되었는가 여부. Progress 가 1 일 경우 IsDone 도 true 가 되어야 한다.
        /// </summary>
        public virtual bool IsDone
        {
            get { return _isDone; }
            set { _isDone = value; }
        }
    }

    /// <summary>
    /// 여러 파일을 다운로드하는 과정의 진척도를 전울하는 이벤트 개체
    /// </summary>
    public class WWWMultiFileDownloadProgressEventArgs : WWWProgressEventArgs
    {
        public WWWMultiFileDownloadProgressEventArgs(WWW www, int totalCount, int finishedCount, object userObject) : base(www, userObject)
        {
            // This UserObject is a separate property that hides the one on WWWProgressEventArgs;
            // both receive the same value.
            UserObject = userObject;
            TotalCount = totalCount;
            FinishedCount = finishedCount;
            // These assignments go through the base setters, but the inherited getters read the
            // WWW object, so Progress and IsDone report the wrapped download's state, not these
            // stored values.
            Progress = finishedCount / totalCount;
            IsDone = (finishedCount / totalCount).Equals(1) ? true : false;
        }

        /// <summary>
        /// 다운로드 해야 하는 파일의 총 개수
        /// </summary>
        public int TotalCount { get; private set; }

        /// <summary>
        /// 다운로드를 마친 파일들의 총 개수
        /// </summary>
        public int FinishedCount { get; private set; }

        /// <summary>
        /// 개발에 있어 필요한 기타 정보
        /// </summary>
        public object UserObject { get; private set; }

        /// <summary>
        /// 다운로드가 진행중인지 완료되었는지 여부
        /// </summary>
        public override bool IsDone
        {
            get
            {
                // Same rule as in the base override: done follows the WWW, and it is false when no
                // WWW is held.
                if (WWWObject != null)
                    return WWWObject.isDone;
                else
                    return false;
            }
        }
    }

    /// <summary>
    /// WWW 인스턴스에 대한 진행률을 전파하기 위한 이벤트 개체
    /// </summary>
    public class WWWProgressEventArgs : ProgressEventArgs
    {
        /// <summary>
        /// The www argument must not be null, since its progress and isDone are read before the
        /// constructor body runs.
        /// </summary>
        public WWWProgressEventArgs(WWW www, object userObject) : base(www.progress, www.isDone)
        {
            WWWObject = www;
            UserObject = userObject;
        }

        /// <summary>
        /// 대상 WWW 개체에 대한 레퍼런스
        /// </summary>
        public WWW WWWObject { get; private set; }

        /// <summary>
        /// 개발에 있어 필요한 기타 정보
        /// </summary>
        public object UserObject { get; private set; }

        public override bool IsDone
        {
            get
            {
                if (WWWObject != null)
                    return WWWObject.isDone;
                else
                    return false;
            }
        }

        public override float Progress
        {
            get
            {
                // Returns -1 when no WWW is held, which falls outside the 0 to 1 range of a real
                // progress value.
                if (WWWObject != null)
                    return WWWObject.progress;
                else
                    return -1;
            }
        }
    }
}
