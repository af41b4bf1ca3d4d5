// The engine's part of the start: builds the scene "SampleScene" and its prefabs from plain placeholder objects,
// with every field the scripts read wired, as Unity's scene and prefab files would.
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class MainScene
    {
        public static readonly string[] Leagues =
        {
            "bronze4", "bronze3", "bronze2", "bronze1", "silver4", "silver3", "silver2", "silver1", "gold4", "gold3", "gold2", "gold1",
            "platinum4", "platinum3", "platinum2", "platinum1", "diamond4", "diamond3", "diamond2", "diamond1",
            "master5", "master4", "master3", "master2", "master1", "grandmaster5", "grandmaster4", "grandmaster3", "grandmaster2", "grandmaster1", "challenger",
        };

        public static readonly string[] Products = { "star_0.99", "star_4.99", "star_9.99", "star_19.99", "star_49.99", "star_99.99", "bundle_8.99", "remove_ad" };

        /// <summary>Prefabs both scenes share: the ball, effects, coins and stars, and the audio source.</summary>
        public class Shared
        {
            public GameObject ball, effect, brickShadow, audioSource, coin, star;

            public Shared()
            {
                ball = Asset(Node("ball"));
                ball.Add<SpriteRenderer>();
                ball.Add<BallAtk>();
                ball.Add<Rigidbody2D>();
                ball.Add<CircleCollider2D>().radius = 0.1f;
                ball.Add<TrailRenderer>().enabled = false;
                ball.Add<Ball>();
                effect = Asset(Node("effect"));
                brickShadow = Asset(Node("brickShadow"));
                brickShadow.Add<SpriteRenderer>();
                audioSource = Asset(Node("audio"));
                audioSource.Add<AudioSource>();
                coin = UI("coin", null);
                coin.Add<Image>();
                Picture("glow", coin.transform);
                Picture("shine", coin.transform);
                Asset(coin);
                star = Asset(UI("star", null));
                star.Add<Image>();
            }

            public void Managers(Transform canvas, Transform ballParent, Text starText)
            {
                var ps = Node("PSManager").Add<PSManager>();
                ps.DestroyPS = effect;
                ps.LevelUp = effect;
                ps.LevelPass = effect;
                var audio = Node("AudioManager").Add<AudioManager>();
                audio.audioSource = audioSource;
                foreach (var f in typeof(AudioManager).GetFields())
                    if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, new AudioClip(f.Name));
                Node("Diamond").Add<Diamond>().star = starText;
                var fly = Node("FlyDiamond").Add<FlyDiamond>();
                fly.flyGold = coin.transform;
                fly.flyStar = star.transform;
                fly.generatePos = ballParent;
                fly.targetPos = UI("goldTarget", canvas, -400, 900).transform;
                fly.StarPos = UI("starTarget", canvas, 0, 900).transform;
                fly.piggyPos = UI("piggyTarget", canvas, 400, 900).transform;
            }

            public static void Walls(Vector3 triggerAt, System.Type trigger)
            {
                Wall("top", 0, 10, 12, 0.4f, "Down");
                Wall("bottom", 0, -10, 12, 0.4f, "Down");
                Wall("left", -5.6f, 0, 0.4f, 22, "Untagged");
                Wall("right", 5.6f, 0, 0.4f, 22, "Untagged");
                var go = Node("DestroyTrigger", null, triggerAt.x, triggerAt.y);
                go.Add<BoxCollider2D>().size = new Vector2(12, 0.4f);
                go.GetComponent<BoxCollider2D>().isTrigger = true;
                go.Add<Rigidbody2D>();
                go.AddComponent(trigger);
            }

            static void Wall(string name, float x, float y, float w, float h, string tag)
            {
                var go = Node(name, null, x, y);
                go.tag = tag;
                go.Add<BoxCollider2D>().size = new Vector2(w, h);
            }

            public static void Camera()
            {
                var cam = Node("Main Camera", null, 0, 0);
                cam.transform.position = new Vector3(0, 0, -10);
                cam.tag = "MainCamera";
                cam.Add<Camera>();
            }

            public static (Transform canvas, Transform top) Canvases()
            {
                var canvas = UI("Canvas", null);
                canvas.transform.localScale = Vector3.one * 0.01f;
                canvas.Add<GraphicRaycaster>();
                var top = UI("CanvasTop", null);
                top.transform.localScale = Vector3.one * 0.01f;
                UI("Mid", top.transform);
                return (canvas.transform, top.transform);
            }

            public static Alarm Alarm(Transform canvas)
            {
                var alarm = UI("Alarm", canvas).Add<Alarm>();
                alarm.alarm = Picture("alarm", alarm.transform);
                alarm.line = Picture("line", alarm.transform);
                alarm.alarm.color = alarm.line.color = Color.clear;
                return alarm;
            }

            public static GameObject Brick(string name, System.Type script, GameObject shadow)
            {
                var brick = Node(name);
                brick.tag = "Brick";
                brick.Add<SpriteRenderer>();
                brick.Add<BoxCollider2D>().size = new Vector2(1.6f, 1.2f);
                var b = brick.AddComponent(script);
                script.GetField("brickShadow").SetValue(b, shadow);
                var health = Node("health", brick.transform);
                health.tag = "healthText";
                health.Add<TextMesh>();
                return brick;
            }
        }

        static GameObject Fort(int level, GameObject ball)
        {
            var fort = Node("fort" + level);
            fort.tag = "fort";
            fort.Add<SpriteRenderer>();
            fort.Add<CircleCollider2D>().isTrigger = true;
            var merge = fort.Add<TankMerge>();
            fort.Add<TankController>();
            merge.fortShadow = Node("shadow", fort.transform);
            Node("reset", fort.transform, 0, -0.3f).Add<FortReset>().tankMerge = merge;
            var tank = Node("RealTank", fort.transform);
            var shoot = tank.Add<ShootBall>();
            shoot.ball = ball;
            shoot.fortLv = level;
            shoot.shootAtack = Mathf.Pow(2, level - 1);
            Node("generatePos", tank.transform, 0, 0.5f);
            Node("generatePos2", tank.transform, 0.2f, 0.5f);
            return Asset(fort);
        }

        static GameObject ShopEntry()
        {
            var entry = UI("fort", null);
            var purchase = entry.Add<FortPurchase>();
            Picture("sprite", entry.transform);
            Label("name", entry.transform);
            foreach (var bar in new[] { "rate", "atk" })
            {
                UI(bar, entry.transform).Add<Slider>();
                UI("Fill Area", entry.transform.Find(bar));
            }
            foreach (var (name, method) in new[] { ("button", "OnGoldBtn"), ("StarBtn", "OnStarBtn"), ("AdBtn", "OnAdBtn") })
            {
                var b = Button(name, entry.transform, purchase, method, active: name == "button");
                Picture("Image", b.transform);
                Label("price", b.transform);
            }
            UI("lockBtn", entry.transform, active: false);
            return Asset(entry);
        }

        static FiveAnima Anima(string name, Transform canvas)
        {
            var anima = Picture(name, canvas, active: false).gameObject.Add<FiveAnima>();
            anima.move = UI("move", anima.transform).transform;
            anima.initPos = UI("initPos", canvas, -600, 0).transform;
            anima.pos1 = UI("pos1", canvas, 0, 0).transform;
            anima.pos2 = UI("pos2", canvas, 600, 0).transform;
            return anima;
        }

        public static void Build()
        {
            var shared = new Shared();
            var forts = new GameObject[50];
            for (int i = 0; i < forts.Length; i++) forts[i] = Fort(i + 1, shared.ball);
            var shopEntry = ShopEntry();
            var badges = System.Array.ConvertAll(Leagues, n => { var b = UI(n, null); b.Add<Image>(); return Asset(b); });
            var brickSquare = Asset(Shared.Brick("brickSquare", typeof(Brick), shared.brickShadow));
            var brickBoss = Asset(Shared.Brick("brickBoss", typeof(Brick), shared.brickShadow));
            var brickStar = Asset(Shared.Brick("brickStar", typeof(Brick), shared.brickShadow));
            var package = Asset(UI("fortPackage", null));
            package.Add<FortPackage>();
            var timerPrefab = Asset(Node("Timer"));
            timerPrefab.Add<Timer>();
            var mergePop = UI("MergePop", null);
            mergePop.Add<MergePunch>();
            Label("text", mergePop.transform, "NEW TANK");
            Asset(mergePop);
            var trashPop = TrashPopPrefab();
            var goldFall = Asset(Picture("goldFall", null).gameObject);

            Shared.Camera();
            Node("TTADManager").Add<TTADManager>();
            Node("TTManager").Add<TTManager>();
            Node("FacebookManager").Add<FacebookManager>();
            Node("FaceBookGetLog").Add<FaceBookGetLog>();
            Node("TZ_TGSDK").Add<TZ_TGSDK>();
            Node("FPS").Add<FPS>();
            Node("Conversion").Add<Conversion>();
            var (canvas, top) = Shared.Canvases();
            var ballParent = Node("BallParent").transform;

            // Header: gold, stars, league, piggy bank, progress.
            var goldText = Label("gold", canvas, "", -400, 900);
            var starText = Label("star", canvas, "", 0, 900);
            shared.Managers(canvas, ballParent, starText);

            // Tank shop panel.
            var shop = UI("shop", canvas, active: false);
            var fortView = UI("fortView", shop.transform);
            var content = UI("content", fortView.transform).transform;
            var otherView = UI("otherView", shop.transform, active: false);
            var shopManager = Node("ShopManager").Add<ShopManager>();
            shopManager.fort = shopEntry;
            shopManager.fortParent = content;
            shopManager.fortSprite = new Sprite[50];
            for (int i = 0; i < 50; i++) shopManager.fortSprite[i] = new Sprite("fort" + (i + 1));
            shopManager.defaultSprite = new Sprite("unknown");
            UpgradeShop(shop, fortView, otherView);

            var league = Node("League").Add<League>();
            league.leagues = badges;
            league.name = Label("leagueName", canvas, "", 0, 800);
            league.leagueParent = UI("leagueBadge", canvas, 0, 750).transform;
            league.newLeague = UI("newLeague", canvas, 0, 0).transform;

            // Slots, platforms and the trash can: the places a dragged tank can be dropped on.
            var plantform = Node("Plantform").Add<Plantform>();
            plantform.plantforms = new Transform[7];
            for (int i = 0; i < 7; i++)
            {
                var p = Picture("plantform" + (i + 1), canvas, -450 + 150 * i, -150, 140, 140).gameObject;
                p.tag = "plantform";
                plantform.plantforms[i] = p.transform;
            }
            plantform.fortspaces = new Transform[10];
            for (int i = 0; i < 10; i++)
                plantform.fortspaces[i] = Picture("FortSpace" + (i + 1), canvas, -400 + 200 * (i % 5), i < 5 ? -450 : -620, 150, 150).transform;
            Picture("trashcan", canvas, 420, -800, 120, 120);
            plantform.forts = Transforms(forts);
            plantform.shadowParent = UI("shadows", canvas).transform;
            var fortGenerate = Node("FortGenerate").Add<FortGenerate>();

            Node("Gold").Add<Gold>().gold = goldText;
            var popManager = Node("PopManager").Add<PopManager>();
            popManager.MergePop = mergePop;
            popManager.TrashcanPop = trashPop;

            var tip = Node("TipPop").Add<TipPop>();
            tip.fullTip = Label("fullTip", top, "FULL").gameObject;
            tip.fullTip.Add<FullTip>();
            tip.fullTip.SetActive(false);

            // The tutorial.
            var guide = UI("guide", canvas, active: false);
            guide.Add<Guide>();
            var guideManager = Node("GuideManager").Add<GuideManager>();
            guideManager.buyRect = (RectTransform)UI("buyRect", canvas, 0, -800).transform;
            guideManager.mergeRect = (RectTransform)UI("mergeRect", canvas, -300, -450).transform;
            guideManager.dragRect = (RectTransform)UI("dragRect", canvas, 0, -150).transform;
            guideManager.buyFinger = Finger("buyFinger", canvas);
            guideManager.mergeFinger = Finger("mergeFinger", canvas);
            guideManager.dragFinger = Finger("dragFinger", canvas);

            var alarm = Shared.Alarm(canvas);
            Node("BrickMesh", null, 0, 2).Add<BrickMesh>();
            var bricks = Node("BrickGenerate").Add<BrickGenerate>();
            bricks.brickSquare = brickSquare;
            bricks.brickBoss = brickBoss;
            bricks.brickStar = brickStar;
            bricks.TopPos = Node("TopPos", null, 0, 9.6f).transform;
            bricks.brick5X = Label("brick5X", canvas, "5X", 0, 700).gameObject;
            bricks.brick5X.SetActive(false);
            Shared.Walls(new Vector3(0, -0.5f, 0), typeof(DestroyTriiger));

            var piggy = UI("piggy", canvas, 400, 800).Add<PiggyGold>();
            piggy.gold = Label("piggyGold", piggy.transform);
            piggy.goldSlider = UI("piggySlider", piggy.transform).Add<Slider>();
            Button("piggyBtn", piggy.transform, piggy, "OnPiggyBtn");
            piggy.piggyPop = UI("piggyPop", top, active: false);
            piggy.scalePop = UI("scale", piggy.piggyPop.transform).transform;
            piggy.claimBtn = Button("claim", piggy.scalePop, piggy, "OnClaimBtn");
            piggy.claimStar = Label("price", piggy.claimBtn.transform);
            Button("back", piggy.scalePop, piggy, "OnBackBtn");

            Node("TimerCreater").Add<TimerCreater>().CloneTemp = timerPrefab;

            // The buy button and the shop buttons.
            var shootShop = UI("ShootShop", canvas, 0, -800).Add<ShootShop>();
            var buy = Button("buy", shootShop.transform, shootShop, "OnBuyBtn");
            buy.gameObject.Add<ScaleUI>();
            Label("price", buy.transform);
            Picture("tank", buy.transform);
            Picture("gold", buy.transform);
            Button("shopBtn", shootShop.transform, shootShop, "OnShopBtn").gameObject.Add<TapticUI>();
            Button("speedBtn", shootShop.transform, shootShop, "OnSpeedBtn");
            Button("back", shop.transform, shootShop, "OnShopBackBtn");
            shootShop.shop = shop;
            shootShop.goldTrans = goldText.transform;
            shootShop.starTrans = starText.transform;
            shootShop.goldPos = UI("shopGoldPos", canvas, -300, 700).transform;
            shootShop.speedUpPop = SpeedUp(top);

            var progress = Node("Progress").Add<Progress>();
            progress.curLevel = Label("curLevel", canvas, "", -450, 850);
            progress.nextLevel = Label("nextLevel", canvas, "", 450, 850);
            progress.slider = UI("progress", canvas, 0, 850).Add<Slider>();
            progress.ballParent = ballParent;
            progress.guide = guide;
            progress.bossTip = Label("bossTip", canvas, "BOSS", 0, 500).gameObject;
            progress.bossTip.Add<BossTip>();
            progress.bossTip.SetActive(false);
            progress.nextLeague = Button("nextLeague", canvas, progress, "OnNextLeagueBtn", active: false).gameObject;
            Suggest(top, progress);
            var settle = UI("settlePop", top, active: false).Add<SettlePop>();
            UI("SettlePop", settle.transform);
            settle.curLevel = Label("level", settle.transform);
            settle.fireParent = UI("fire", settle.transform).transform;
            progress.settlePop = settle.gameObject;
            var pass = Picture("passAnima", top, active: false).gameObject.Add<PassAnima>();
            pass.image = pass.GetComponent<Image>();
            pass.blackUp = UI("blackUp", pass.transform, 0, 960).transform;
            pass.blackDown = UI("blackDown", pass.transform, 0, -960).transform;
            progress.passAnima = pass.gameObject;

            var offline = Node("OfflineReward").Add<OfflineReward>();
            offline.offlineGO = UI("offlinePop", top, active: false);
            offline.offlineGold = Label("gold", offline.offlineGO.transform);
            offline.goldPos = UI("goldPos", offline.offlineGO.transform).transform;
            Button("claim", offline.offlineGO.transform, offline, "GetOfflineReward");
            Button("ad", offline.offlineGO.transform, offline, "GetAdOfflineReward");
            Button("star", offline.offlineGO.transform, offline, "GetStarOfflineReward");

            var autoMerge = UI("AutoMerge", canvas, -450, 0).Add<AutoMergePop>();
            Button("open", autoMerge.transform, autoMerge, "OnOpenBtn");
            autoMerge.cdGo = UI("cd", autoMerge.transform, active: false);
            autoMerge.cdText = Label("time", autoMerge.cdGo.transform);
            autoMerge.autoMergePop = UI("autoMergePop", top, active: false);
            autoMerge.popTrans = UI("pop", autoMerge.autoMergePop.transform).transform;
            autoMerge.adBtn = Button("ad", autoMerge.popTrans, autoMerge, "OnAdBtn");
            autoMerge.starBtn = Button("star", autoMerge.popTrans, autoMerge, "OnStarBtn");
            autoMerge.starText = Label("price", autoMerge.starBtn.transform);
            Button("close", autoMerge.popTrans, autoMerge, "OnCloseBtn");

            var checkIn = UI("CheckIn", canvas, -450, 100).Add<CheckIn>();
            Button("open", checkIn.transform, checkIn, "OnOpenBtn");
            checkIn.tip_main = Label("tip", checkIn.transform, "!").gameObject;
            checkIn.checkInPop = UI("checkInPop", top, active: false);
            checkIn.content = UI("content", checkIn.checkInPop.transform).transform;
            checkIn.tip_checkin = Label("tip", checkIn.content, "!").gameObject;
            checkIn.gettedGOs = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                checkIn.gettedGOs[i] = Label("day" + (i + 1), checkIn.content, "got").gameObject;
                checkIn.gettedGOs[i].SetActive(false);
            }
            checkIn.claimBtn = Button("claim", checkIn.content, checkIn, "OnClaimBtn");
            checkIn.adBtn = Button("ad", checkIn.content, checkIn, "OnAdBtn");
            checkIn.tomorrow = Label("tomorrow", checkIn.content, "tomorrow").gameObject;
            checkIn.tomorrow.SetActive(false);
            checkIn.generateStarPos = checkIn.transform;
            Button("close", checkIn.content, checkIn, "OnCloseBtn");

            var objects = Node("ObjectManager").Add<ObjectManager>();
            objects.fiveAnima = Anima("5XAmia", top).gameObject;
            objects.speedAnima = Anima("SpeedAmia", top).gameObject;
            shootShop.speedUpPop.GetComponent<SpeedUpPop>().speedUpAnima = objects.speedAnima;

            var turn = UI("TurnTable", canvas, -450, 200).Add<TurnTable>();
            Button("open", turn.transform, turn, "OnOpenBtn").gameObject.Add<EventPS>();
            turn.turntableGO = UI("turntablePop", top, active: false);
            turn.turntable = UI("turntable", turn.turntableGO.transform).transform;
            turn.fg = UI("fg", turn.turntable).transform;
            turn.adBtn = Button("ad", turn.turntable, turn, "OnAdBtn");
            turn.starBtn = Button("star", turn.turntable, turn, "OnStarBtn");
            turn.backBtn = Button("back", turn.turntable, turn, "OnBackBtn");
            turn.freeCountText = Label("free", turn.turntable);
            turn.generatePos = turn.transform;
            string[] prizes = { "20 stars", "packages", "5x gold", "gold 1440", "speed-up", "gold 240" };
            turn.bounds = new GameObject[prizes.Length];
            for (int i = 0; i < prizes.Length; i++)
            {
                turn.bounds[i] = Picture("bound" + i, turn.turntable, active: false).gameObject;
                turn.bounds[i].Add<TurntableBound>();
                Label("prize", turn.bounds[i].transform, prizes[i]);
            }

            var gift = UI("StarGift", canvas, -450, 300).Add<StarGift>();
            gift.rewardText = Label("reward", gift.transform);
            gift.persent = Label("count", gift.transform);
            gift.adBtn = Button("ad", gift.transform, gift, "OnAdBtn");
            gift.adImage = gift.adBtn.GetComponent<Image>();
            gift.generatePos = gift.transform;

            StarShop(canvas, top, shop);

            var packages = Node("PackageManager").Add<PackageManager>();
            packages.fortPackage = package;

            var settings = UI("settings", canvas, 450, 0);
            var taptic = Button("taptic", settings.transform, null, null).gameObject.Add<Taptic_Menu>();
            EngineHost.Wire(taptic.GetComponent<Button>().onClick, taptic, "OnTapticBtn");
            taptic.open = new Sprite("vibrationOn");
            taptic.close = new Sprite("vibrationOff");

            var cheat = UI("Cheat", canvas, 450, 100).Add<Cheat>();
            UI("input", cheat.transform).Add<InputField>();
            Button("getStar", cheat.transform, cheat, "GetStar");
            Button("chooseLevel", cheat.transform, cheat, "ChooseLevel");

            var level = UI("LevelMode", canvas, 450, 200).Add<LevelMode>();
            level.curLv = Label("passed", level.transform);
            Button("play", level.transform, level, "OnPlayBtn");

            var goldDown = UI("GoldDown", top, active: false).Add<GoldDown>();
            goldDown.gold = goldFall;
            Button("close", goldDown.transform, goldDown, "CloseGoldDown");
            Picture("ufo", canvas, 300, 400).gameObject.Add<PopUfo>();
            Node("fivePs", null, 0, 5).Add<SpriteRenderer>().gameObject.Add<FivePs>();
            Node("TankToPlantform").Add<TankToPlantform>();
        }

        static GameObject TrashPopPrefab()
        {
            var pop = UI("TrashcanPop", null);
            var trash = pop.Add<TrashPop>();
            trash.trashPop = UI("pop", pop.transform);
            trash.fort = Picture("fort", trash.trashPop.transform);
            trash.gold = Label("gold", trash.trashPop.transform);
            trash.confirm = Button("confirm", trash.trashPop.transform, null, null);
            trash.cancle = Button("cancel", trash.trashPop.transform, null, null);
            return Asset(pop);
        }

        static GameObject Finger(string name, Transform canvas)
        {
            var finger = UI(name, canvas, active: false);
            var f = Picture("finger", finger.transform).gameObject.Add<BuyFinger>();
            f.start = UI("start", finger.transform, 0, 0).transform;
            f.end = UI("end", finger.transform, 0, 100).transform;
            return finger;
        }

        static GameObject SpeedUp(Transform top)
        {
            var go = UI("speedUpPop", top, active: false);
            var pop = go.Add<SpeedUpPop>();
            pop._image = UI("image", go.transform).transform;
            pop._content = UI("content", go.transform).transform;
            pop._timeBar = UI("timeBar", go.transform).transform;
            pop.timeBarFill = UI("fill", pop._timeBar).transform;
            pop.remaining = Label("remaining", pop._timeBar);
            pop.adbtn = Button("ad", go.transform, pop, "OnAdBtn");
            pop._adbtn = pop.adbtn.transform;
            pop.starbtn = Button("star", go.transform, pop, "OnStarBtn");
            pop._starbtn = pop.starbtn.transform;
            pop.starText = Label("price", pop.starbtn.transform);
            pop._back = Button("back", go.transform, pop, "OnBackBtn").transform;
            return go;
        }

        static void Suggest(Transform top, Progress progress)
        {
            var go = UI("suggestPop", top, active: false);
            var pop = go.Add<SuggestPop>();
            pop.GO = UI("pop", go.transform).transform;
            pop.curPower = Label("curPower", pop.GO);
            pop.nextPower = Label("nextPower", pop.GO);
            pop.suggestPos1 = UI("pos1", pop.GO, 150, -200).transform;
            pop.suggestPos2 = UI("pos2", pop.GO, 0, -200).transform;
            progress.upButton = Button("sure", pop.GO, progress, "OnSureBtn");
            pop.sureBtn = progress.upButton.gameObject;
            progress.downButton = Button("downgrade", pop.GO, progress, "OnDowngradeBtn");
            pop.downGo = progress.downButton.gameObject;
            Button("back", pop.GO, pop, "OnBackBtn");
            Button("cancel", pop.GO, progress, "OnCancleBtn");
            progress.upgradePop = UI("upgradePop", go.transform, active: false);
            Label("warning", progress.upgradePop.transform, "too weak");
            Button("sure", progress.upgradePop.transform, pop, "OnUpgradeSureBtn");
            Button("cancel", progress.upgradePop.transform, pop, "OnUpgradeCancleBtn");
            progress.downgradePop = UI("downgradePop", go.transform, active: false);
            Label("warning", progress.downgradePop.transform, "strong enough");
            Button("sure", progress.downgradePop.transform, pop, "OnDowngradeSureBtn");
            Button("cancel", progress.downgradePop.transform, pop, "OnDowngradeCancleBtn");
            progress.suggestPop = go;
        }

        static void UpgradeShop(GameObject shop, GameObject fortView, GameObject otherView)
        {
            var change = shop.Add<ShopChange>();
            change.fortView = fortView;
            change.otherView = otherView;
            change.fortBtnBG = Button("fortTab", shop.transform, change, "OnFortBtn").GetComponent<Image>();
            change.otherBtnBg = Button("otherTab", shop.transform, change, "OnOtherBtn").GetComponent<Image>();
            foreach (var kind in new[] { "down", "up" })
            {
                var locks = new GameObject[9];
                var owners = new GameObject[9];
                var buttons = new Button[9];
                var texts = new Text[9];
                for (int i = 0; i < 9; i++)
                {
                    var item = UI(kind + (i + 1), otherView.transform);
                    buttons[i] = Button("buy", item.transform, null, null);
                    texts[i] = Label("price", buttons[i].transform);
                    locks[i] = Label("lock", item.transform, "locked").gameObject;
                    locks[i].SetActive(false);
                    owners[i] = Label("owned", item.transform, "owned").gameObject;
                    owners[i].SetActive(false);
                }
                if (kind == "down") { change.downLocks = locks; change.downOwners = owners; change.downBtns = buttons; change.downTexts = texts; }
                else { change.upLocks = locks; change.upOwners = owners; change.upBtns = buttons; change.upTexts = texts; }
            }
        }

        static void StarShop(Transform canvas, Transform top, GameObject shop)
        {
            var starShop = UI("starShop", top, 0, 1920);
            var button = UI("StarShopBtn", canvas, 450, 300).Add<StarShopBtn>();
            button.starShop = starShop;
            button.starText = Label("star", starShop.transform);
            button.generateStarPos = button.transform;
            Button("open", button.transform, button, "OpenStarShop");
            Button("back", starShop.transform, button, "StartCoroutine", "OnBackBtn");
            foreach (var id in Products)
            {
                var b = Button(id, starShop.transform, null, null);
                var iap = b.gameObject.Add<IAPButton>();
                iap.productId = id;
                EngineHost.Wire(b.onClick, iap, "PurchaseProduct");
                EngineHost.Wire(iap.onPurchaseComplete, button, "OnPurchasFinish");
            }
            button.bundleGo = starShop.transform.Find("bundle_8.99").gameObject;
            button.adGo = starShop.transform.Find("remove_ad").gameObject;
            button.restoreGo = Button("restore", starShop.transform, null, null).gameObject;
            var getNew = shop.Add<StarGetNew>();
            getNew.starShop = starShop;
            getNew.starText = button.starText;
            getNew.generateStarPos = button.transform;
            Button("getStars", shop.transform, getNew, "OpenStarNew");
        }
    }
}
