/*
 * Shows one friend in a UI slot: their picture, name tooltip and ready, grouped or leader state.
 * Init either refreshes only the state flags when the same user is passed again, or binds a new
 * friend and loads their picture. The picture comes from the shared cache if present, otherwise
 * from the friend's image URL, otherwise from Facebook. UpdateState then toggles the check mark,
 * waiting dots and leader marker. UserId and FacebookId read through the bound friend, so they
 * need Init first and fail after Clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAvatar:MonoBehaviour
{
    public Image Avatar;
    public GameObject WaitingAnim;
    public AvatarType Type;
    public GameObject CheckYes;
    public Sprite DefaultAvatar;
    public Text Tooltip;
    public GameObject LeaderSprite;
    private Friend mFriend;
    public string UserId{
      get{
        return mFriend.UserId;
      }
    }

    public string FacebookId{
      get{
        return mFriend.FacebookId;
      }
    }

    public void Init(Friend friend)
    {
        // For the same user the picture and tooltip are kept, and only the readiness, grouping and
        // leader flags are copied into the stored friend.
        if(mFriend!=null && friend.UserId==UserId){
          mFriend.IsReady=friend.IsReady;
          mFriend.IsGrouped=friend.IsGrouped;
          mFriend.Leader=friend.Leader;
          UpdateState();
          return;
        }
        mFriend=friend;

        if(Friend.sFriendPictures.ContainsKey(mFriend.UserId)){
          Avatar.sprite=Friend.sFriendPictures[mFriend.UserId];
        }else if(!string.IsNullOrEmpty(friend.ImageURL)){
          Friend.DownloadProfilePicture(Avatar,mFriend.UserId,friend.ImageURL);
        }else {
          Friend.RequestFacebookProfilePicture(Avatar,mFriend.UserId,mFriend.FacebookId);
        }
        if(Tooltip){
          Tooltip.text=mFriend.NameWithoutTag;
        }
        UpdateState();
    }

    public void Clear()
    {
      mFriend=null;
      if(Type==AvatarType.FRIEND){
        CheckYes.SetActive(false);
      }
      WaitingAnim.SetActive(false);
    }

    /// <summary>
    /// Returns true only for FRIEND slots whose friend is ready. Every other slot type returns
    /// false.
    /// </summary>
    public bool UpdateState()
    {
        if(Type==AvatarType.FRIEND)
        {
          if(mFriend.IsReady) {
            CheckYes.SetActive(true);
            WaitingAnim.SetActive(false);
            return true;
          }
          else {
            CheckYes.SetActive(false);
            WaitingAnim.SetActive(true);
            return false;
          }
        }else {
          // Non-friend slots hide the dots once grouped, and otherwise show the dots and play
          // their animation.
          if(mFriend.IsGrouped)
            WaitingAnim.SetActive(false);
          else
            StartAnimWaiting();
          if(LeaderSprite){
            LeaderSprite.SetActive(mFriend.Leader);
          }
          return false;
        }
    }

    void StartAnimWaiting()
    {
         WaitingAnim.SetActive(true);
         var animator=WaitingAnim.GetComponentInChildren<Animator>();
         if(animator!=null)
         {
           animator.Play("A_UI_Dots");
         }
    }
}
