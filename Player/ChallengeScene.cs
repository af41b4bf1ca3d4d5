// The engine's part of the start: builds the scene "Challenge" and its 50 level prefabs from plain placeholder
// objects, as Unity's scene and prefab files would.
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;
using Shared = Player.MainScene.Shared;

namespace Player
{
    public static class ChallengeScene
    {
        static GameObject Pop(string name, params string[] buttons)
        {
            var pop = UI(name, null);
            foreach (var b in buttons) Button(b, pop.transform, null, null);
            return Asset(pop);
        }

        // Level n: three bricks of health 2n in the fort's line of fire, moving down.
        static GameObject Level(int n, Shared shared)
        {
            var level = Node("challenge" + n);
            var bricks = Node("bricks", level.transform);
            var move = level.Add<Move_Challenge>();
            move.brick = bricks.transform;
            move.speed = 0.1f;
            for (int i = 0; i < 3; i++)
            {
                var brick = Shared.Brick(i == 2 && n % 5 == 0 ? "brickBoss" : "brickSquare", typeof(Brick_Challenge), shared.brickShadow);
                brick.transform.SetParent(bricks.transform, false);
                brick.transform.localPosition = new Vector3(0, 2 + 1.5f * i, 0);
                brick.GetComponent<Brick_Challenge>().healthInt = (2 * n).ToString();
            }
            var fort = Node("fort", level.transform, 0, -6);
            fort.tag = "fort";
            fort.Add<SpriteRenderer>();
            var shoot = fort.Add<ShootBall>();
            shoot.ball = shared.ball;
            shoot.fortLv = 1;
            shoot.shootSwitch = true;
            fort.Add<TankController_Cha>();
            Node("generatePos", fort.transform, 0, 0.5f);
            Node("generatePos2", fort.transform, 0.2f, 0.5f);
            return Asset(level);
        }

        public static void Build()
        {
            var shared = new Shared();
            var failPop = Pop("FailPop", "no", "yes", "ad");
            var passPop = Pop("PassPop", "yes");
            var levels = new GameObject[50];
            for (int i = 0; i < levels.Length; i++) levels[i] = Level(i + 1, shared);

            Shared.Camera();
            Node("TTADManager").Add<TTADManager>();
            var (canvas, top) = Shared.Canvases();
            var ballParent = Node("BallParent").transform;
            var starText = Label("star", canvas, "", 0, 900);
            shared.Managers(canvas, ballParent, starText);
            Shared.Alarm(canvas);
            var alarm = UI("AlarmChallenge", canvas).Add<Alarm_Challenge>();
            alarm.alarm = Picture("alarm", alarm.transform);
            alarm.line = Picture("line", alarm.transform);
            Node("BrickMesh", null, 0, -2).Add<BrickMesh>();
            Shared.Walls(new Vector3(0, -4, 0), typeof(DestroyTriiger_Challenge));

            var challenge = Node("Challenge").Add<Challenge>();
            challenge.FailPop = failPop;
            challenge.PassPop = passPop;
            challenge.RetryPop = UI("retryPop", top, active: false);
            challenge.challenges = levels;
            challenge.ballParent = ballParent;
            challenge.mask = Picture("mask", top);
            challenge.mask.color = new Color(0, 0, 0, 0);
            var list = UI("levels", canvas);
            challenge.challengeUI = list;
            challenge.passText = Label("passed", list.transform);
            challenge.retry = Label("retries", list.transform);
            challenge.starText = Label("stars", list.transform);
            for (int i = 1; i <= 50; i++) Button("level" + i, list.transform, challenge, "GenerateChallengeLv", i);
            Button("retry", list.transform, challenge, "UseRetry");
            Button("home", list.transform, challenge, "OnHomeBtn");
            Button("restart", canvas, challenge, "OnRestarBtn");
            var giveUp = Button("giveUp", canvas, challenge, "FailChallengeLv", 0);
            EngineHost.Wire(giveUp.onClick, challenge, "DestroyScene");
        }
    }
}
