using System;
using System.Linq;
using DalreLia.Runner;
using Host;
using Resource;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class BossTests : GameTest
    {
        [Theory]
        [InlineData("Tropics_10", LevelEnvironment.Tropics, 0)]
        [InlineData("Arctic_10", LevelEnvironment.Arctic, 1)]
        [InlineData("Sunken_City_10", LevelEnvironment.SunkenCity, 2)]
        public void Explore(string aLevel, LevelEnvironment aEnv, int aShark)
        {
            Singleton<GameManager>.Instance.Initialize();
            new GameObject("HighscoreManager").AddComponent<HighscoreManager>();
            GameManager.Instance.CurrentShark = GameManager.Instance.Sharks[aShark]; GameManager.Instance.CurrentShark.Level = 3;
            GameManager.Instance.SetLevel(aLevel, aEnv);
            SceneManager.LoadScene(GameManager.PlayScene);
            

            for (int i = 0; i < 30 * 60; i++)
            {
                Engine.Frame();
                if (PlayManager.Instance.LevelUI.ShakeUI.gameObject.activeSelf && i % 10 == 0) Device.Shake();
                if (i % 15 == 0) { Engine.Log.Add("T " + i / 30 + " shark " + PlayManager.Instance.PlayerController.transform.position + " mod " + PlayManager.Instance.LevelManager.ActiveModule.ID + PlayManager.Instance.LevelManager.ActiveModule.transform.position.x + " stamina " + PlayManager.Instance.LevelUI.StaminaUI.Stamina + " boss " + (PlayManager.Instance.Boss != null ? PlayManager.Instance.Boss.CurrentState + " " + PlayManager.Instance.Boss.Health + " y " + PlayManager.Instance.Boss.transform.position.y + " lane " + PlayManager.Instance.PlayerController.CurrentLane.Index + " debris " + string.Join(";", UnityEngine.Object.FindObjectsOfType<LaneDebris>().Select(d => d.name + d.transform.position)) + " anim " + string.Join(",", new[]{"Idle","Stunned","Recover","Appear","Ready","Attack","Hidden","Flee","Dead"}.Where(n => PlayManager.Instance.Boss.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(n))) : "-")); }
            }
            System.IO.File.WriteAllLines("/tmp/hf/log" + aLevel + ".txt", Engine.Log);
        }
    }
}
