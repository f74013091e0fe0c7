using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationRequest
{
    public RequestEnum  RequestType;
    public string       UserId;
    public string       PlayerNameWithoutTag;
    public string       FacebookId;
    public string       ImageUrl;
}

/// <summary>
/// A notification that shows queued requests one at a time, each for Delay seconds. Each kind of
/// notification times, accepts and declines its requests itself.
/// </summary>
public abstract class UINotification : MonoBehaviour
{
    public float    Delay = 4f;
    public Text     Message;

    protected float                 mCurrentTimer;
    protected float                 mDelay;
    protected NotificationRequest   mCurrentRequest;

    private readonly Queue<NotificationRequest> mRequests = new Queue<NotificationRequest>();

    /// <summary>
    /// A request shows at once when none is showing; otherwise it waits its turn.
    /// </summary>
    public void AddRequest(NotificationRequest request)
    {
        mRequests.Enqueue(request);
        if (mCurrentRequest == null || !enabled)
            NextRequest();
    }

    protected abstract void Update();

    public virtual void NextRequest()
    {
        mCurrentRequest = mRequests.Count > 0 ? mRequests.Dequeue() : null;
    }

    protected void ShowRequest()
    {
        mCurrentTimer = 0f;
        enabled = true;
        gameObject.SetActive(true);
        Refresh();
    }

    public abstract void Accept();

    public abstract void Decline();

    protected virtual void Refresh()
    {
        Message.text = mCurrentRequest.PlayerNameWithoutTag;
    }
}
