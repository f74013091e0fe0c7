/*
 * Popup for friend notifications: a friend coming online, an incoming friend request, or a request
 * that was sent. NextRequest hides the previous panel, advances the base queue, shows the panel
 * matching the request type, resets the delay and shows it. Update plays the close animation once
 * the timer reaches that delay. Accept and Decline answer the request through SocialManager, play
 * the close animation and disable the component.
 */
using UnityEngine;
using TMPro;

public class UIFriendNotif:UINotification
{
    public GameObject FriendOnline;
    public GameObject FriendRequest;
    public GameObject FriendNewRequestSent;
    public Animator NotificationAnim;
    GameObject mCurrentGameObject;

    private void Awake()
    {
      FriendOnline.SetActive(false);
      FriendRequest.SetActive(false);
      FriendNewRequestSent.SetActive(false);
    }

    protected override void Update(){
      mCurrentTimer+=Time.deltaTime;
      // After the delay passes, Play is called again on every frame until the component is
      // disabled.
      if(mCurrentTimer>=mDelay){
        if(NotificationAnim)
          NotificationAnim.Play("A_UI_NotificationClose");
      }
    }

    public override void NextRequest(){
      if(mCurrentGameObject!=null){
        mCurrentGameObject.SetActive(false);
      }
      base.NextRequest();
      // An empty queue leaves every panel hidden.
      if(mCurrentRequest==null)
        return;
      if(mCurrentRequest.RequestType==RequestEnum.FriendOnline){
        mCurrentGameObject=FriendOnline;
      }else if(mCurrentRequest.RequestType==RequestEnum.FriendRequest){
        mCurrentGameObject=FriendRequest;
      }else if(mCurrentRequest.RequestType==RequestEnum.FriendNewRequestSent){
        mCurrentGameObject=FriendNewRequestSent;
      }
      mCurrentGameObject.SetActive(true);
      mDelay=Delay;
      ShowRequest();
    }

    public override void Accept(){
        // Appending an empty string passes the id as a string. The false argument is the same one
        // Decline passes.
        SocialManager.Get.RequestFriend(mCurrentRequest.UserId+"",false);
        if(NotificationAnim)
          NotificationAnim.Play("A_UI_NotificationClose");
        // Disabling stops Update, so the timer no longer restarts the close animation.
        this.enabled=false;
    }

    public override void Decline(){
      if(mCurrentRequest!=null){
        // Removes the request from the local pending list so it no longer shows there.
        PlayerData.Get.RequestFriends.RemoveAll(x=>x.UserId==mCurrentRequest.UserId);
        SocialManager.Get.DeclineRequestFriend(mCurrentRequest.UserId,false);
        if(NotificationAnim)
          NotificationAnim.Play("A_UI_NotificationClose");
        this.enabled=false;
      }
  }

  protected override void Refresh(){
    // Panels with a UIInfo get the requester's name, ids and image URL. Other panels fall back to
    // the base refresh.
    var uiInfo=mCurrentGameObject.GetComponent<UIInfo>();
    if(uiInfo!=null){
      uiInfo.Refresh(mCurrentRequest.PlayerNameWithoutTag,mCurrentRequest.UserId,mCurrentRequest.FacebookId,mCurrentRequest.ImageUrl);
    }else
      base.Refresh();
  }

}
