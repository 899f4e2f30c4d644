using UnityEngine;

public class EndGameAdventure : MonoBehaviour {
  [SerializeField]
  TMPro.TextMeshPro textScoreEndGame;
  [SerializeField]
  GameObject obj_BtnNextLevel;
  [SerializeField]
  Sprite spr_OffNextLevel;
  [SerializeField]
  GameObject[] arr_ObjEfxStar;

  void Start() {
    int score = OffBallAddScore.instan.GetScore();
    textScoreEndGame.text = "" + score;
    GameData.isEndGame = true;
  }

  void EfxStar(int indexEfx) {
    arr_ObjEfxStar[indexEfx].SetActive(true);
  }

  void CallSoundStar() {
    try {
      CallSound.instan.PlaySound(CallSound.instan.getClip._StarEndGameAdventure, TypeOnOffSound.SoundSingle);
    } catch {

    }
  }
  public void GameOver() {
    obj_BtnNextLevel.GetComponent<BoxCollider>().enabled = false;
    obj_BtnNextLevel.GetComponent<SpriteRenderer>().sprite = spr_OffNextLevel;
  }
  /// <summary>
  /// Star count drives the animator, saves this level's stars when they beat its best, and unlocks
  /// the next level only when the current one is the furthest unlocked.
  /// </summary>
  public void Win() {
    int star = GetStar();
    GetComponent<Animator>().SetInteger("Star", star);
    if (star > GameData.GetStarInMap(GameData.mapToPlayAdventure)) {
      GameData.SetStarMap(GameData.mapToPlayAdventure, star);
    }
    if (GameData.mapToPlayAdventure == GameData.GetMapUnlock()) {
      GameData.SetMapUnlock(GameData.mapToPlayAdventure + 1);
    }
  }

  /// <summary>
  /// Play time in seconds since the game start: under 26 gives 3 stars, under 40 gives 2, otherwise
  /// 1; e.g. 30.5 s gives 2.
  /// </summary>
  int GetStar() {
    float timePlay = Time.time - GameData.timeStartGame;
    Debug.Log("Time play: " + timePlay);
    if (timePlay < 26) {
      return 3;
    } else if (timePlay < 40) {
      return 2;
    } else return 1;
  }
}
