/*
 * Builds the game's objects in code for the engine loop. Build takes the boot set-up for index 0
 * and the full game for any other index; the host calls it for index 0 at start and also gives it
 * to the scene manager as the builder. The game build creates the world first, then the Canvas,
 * and some scripts find their Canvas panels afterwards by child name. So the names passed to Go
 * tie together this builder, the scripts' fields and the host's path commands. Each helper returns
 * the new object or component, so a caller can store it in a script field and wire a button to its
 * method in one expression.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the game's two Unity scenes hold, built in code: scene 0 the boot object, scene 1 the game
    /// (camera, ground and walls, scripts, car, boss, pools with their prefabs, and the Canvas with every
    /// panel at the paths the scripts look for), each public field set and each button wired as the
    /// scene would, with blank sprites and the clip events the animators need.
    /// </summary>
    public static class Scenes
    {
        public static void Build(int index)
        {
            // Any index other than 0 builds the game, so 1, 2 and -1 all give the same scene.
            if (index == 0) BuildBoot();
            else BuildGame();
        }

        static void BuildBoot()
        {
            // BootCanvas is a bare object. The Welcome text sits under it and is handed to
            // SdkCtrl, whose component lives on the separate SDK object.
            var canvas = Go("BootCanvas");
            var sdk = Go("SDK");
            var sdkCtrl = sdk.AddComponent<SdkCtrl>();
            sdkCtrl.welcome = Txt("Welcome", canvas.transform);
            // All five boot controllers share the one SDK object.
            sdk.AddComponent<IapCtrl>();
            sdk.AddComponent<GACtrl>();
            sdk.AddComponent<AudioCtrl>();
            sdk.AddComponent<AFCtrl>();
        }

        // The world is about 1.1 units wide and 2 high; the camera looks back at it from z = 10.
        static void BuildGame()
        {
            // Tagged MainCamera, the tag that Unity's Camera.main looks up.
            var cam = Go("Main Camera", null, true, "MainCamera");
            // An orthographic size of 1 is the half-height, so the view is 2 units tall, from y -1
            // to 1.
            cam.AddComponent<Camera>().orthographicSize = 1f;
            cam.transform.position = new Vector3(0, 0, 10);
            // Turning 180 degrees about y makes the camera at z 10 face the origin along -z and
            // mirrors x on screen. World +x shows on the left, which is why the wall at +x is
            // named WallLeft.
            cam.transform.eulerAngles = new Vector3(0, 180, 0);
            Go("EventSystem").AddComponent<EventSystem>();

            var background = Go("Background");
            background.AddComponent<SpriteRenderer>();
            // Scroll is a child of Background, so it follows Background's transform.
            var scroll = Go("Scroll", background.transform);
            scroll.AddComponent<MeshRenderer>();
            scroll.AddComponent<test_uv>().yspeed = 0.2f;
            var front = Go("Front");
            front.AddComponent<SpriteRenderer>();
            var bgEffects = Go("BgEffects");
            // Fourteen inactive effect objects, BgEffect0 to BgEffect13. They are handed to the
            // skin panel along with its 14 bg and 14 front sprites.
            var effectsBg = Enumerable.Range(0, 14).Select(i => Go("BgEffect" + i, bgEffects.transform, false)).ToArray();

            // One material with bounciness 1 is shared by the ground, both walls and the enemy
            // ball prefab, so changing it changes all four.
            var bounce = new PhysicMaterial { name = "Bounce", bounciness = 1 };
            var ground = Go("Platform", null, true, "Ground");
            // The ground box is 0.2 high at y -0.95. Its top is at -0.85 and its bottom at -1.05,
            // just below the view's lower edge at -1.
            ground.transform.position = new Vector3(0, -0.95f, 0);
            Box(ground, new Vector3(3, 0.2f, 2)).material = bounce;
            foreach (var side in new[] { 1, -1 })
            {
                var wall = Go(side > 0 ? "WallLeft" : "WallRight", null, true, "Wall");
                // Side 1 puts a wall at x 0.6125 and side -1 puts one at -0.6125. Each is 0.1
                // wide, so the inner faces are at ±0.5625, leaving a playfield 1.125 wide.
                wall.transform.position = new Vector3(side * 0.6125f, 0, 0);
                Box(wall, new Vector3(0.1f, 4, 2)).material = bounce;
            }

            var character = BuildCharacter();
            var boss = BuildBoss();
            // Prefabs is inactive, so every child created under it is inactive in the hierarchy,
            // even when its own active flag is on.
            var prefabs = Go("Prefabs", null, false);
            var enemysPool = Go("EnemysPool").AddComponent<EnemysPool>();
            enemysPool.enemyPrefab = EnemyPrefab(prefabs.transform, bounce);
            var bulletsPool = Go("BulletsPool").AddComponent<BulletsPool>();
            // Index 0 is the plain bullet and index 1 the mad one. Both carry the Bullet tag.
            bulletsPool.bulletPrefabs = new[] { BulletPrefab("Bullet", prefabs.transform, false), BulletPrefab("MadBullet", prefabs.transform, true) };
            var coinsPool = Go("CoinsPool").AddComponent<CoinsPool>();
            coinsPool.coinPrefab = Body("Coin", prefabs.transform, "Gold", 0.04f);
            coinsPool.coinPrefab.AddComponent<Coin>();
            // ParticlePool is created at the scene root, not under Prefabs. Only its effect
            // prefabs go under Prefabs.
            BuildParticles(prefabs.transform);
            var propPool = Go("PropPool");
            var props = propPool.AddComponent<PropPool>();
            // Array order gives the field order below. Reordering these names changes which prefab
            // each PropPool field gets: index 0 is ice and index 5 is shield.
            var prop = new[] { "PropIce", "PropBomb", "PropMad", "PropLife", "PropDouble", "PropShield" }
                .Select(n => { var p = Body(n, prefabs.transform, "Prop", 0.06f); p.AddComponent<Prop>(); return p; }).ToArray();
            props.propIcePrefab = prop[0]; props.propBombPrefab = prop[1]; props.propMadPrefab = prop[2];
            props.propLifePrefab = prop[3]; props.propDoublePrefab = prop[4]; props.propShieldPrefab = prop[5];
            // PropObject sits on the same object as PropPool.
            propPool.AddComponent<PropObject>();

            // The Canvas must exist before ScriptsMgr and IapCtrl_Android, because their fields
            // are found by name under it. A missing name makes Transform.Find return null, and the
            // following .gameObject then throws.
            var canvas = BuildCanvas(character, background, front, effectsBg);

            var scripts = Go("ScriptsMgr");
            scripts.AddComponent<MyGame>().startObj = canvas.transform.Find("StartObject").gameObject;
            scripts.AddComponent<UtilsCtrl>();
            scripts.AddComponent<DynamicCtrl>();
            // ShakeCtrl gets the camera, background and ground transforms created above.
            var shake = scripts.AddComponent<ShakeCtrl>();
            shake.MainCamera = cam.transform;
            shake.Bg = background.transform;
            shake.Platform = ground.transform;

            // The codeless purchase listener, passing store-reported purchases to IapCtrl_Android.
            var iap = Go("IapCtrl_Android");
            var android = iap.AddComponent<IapCtrl_Android>();
            android.ui = canvas;
            // CarList and NoAds are looked up as direct children of Canvas, so they must keep
            // those names and stay top-level.
            android.carList = canvas.transform.Find("CarList").gameObject;
            android.noAds = canvas.transform.Find("NoAds").gameObject;
            var listener = iap.AddComponent<IAPListener>();
            listener.onPurchaseComplete.AddListener(android.IapComplete);
            listener.onPurchaseFailed.AddListener(android.IapFailed);
        }

        static GameObject BuildCharacter()
        {
            var character = Go("Character");
            // The character stands at y -0.8, 0.05 above the ground's top at -0.85.
            character.transform.position = new Vector3(0, -0.8f, 0);
            var emitter = character.AddComponent<Emitter>();
            var body = Go("Body", character.transform);
            var collider = Go("Collider", body.transform);
            // A trigger box 0.12 by 0.08 on Body/Collider. EmitterCollision sits on that same
            // object, where Unity sends that collider's trigger messages.
            Box(collider, new Vector3(0.12f, 0.08f, 1)).isTrigger = true;
            collider.AddComponent<EmitterCollision>();
            // The three arrays are indexed together: tank[i], wheel1[i] and wheel2[i] belong to
            // Tank i, for i from 0 to 12.
            emitter.tank = new GameObject[13];
            emitter.wheel1 = new GameObject[13];
            emitter.wheel2 = new GameObject[13];
            for (int i = 0; i < 13; i++)
            {
                var tank = Go("Tank" + i, body.transform);
                tank.AddComponent<Animation>();
                // Each tank gets a Muzzle child 0.06 above its own origin.
                Go("Muzzle", tank.transform).transform.localPosition = new Vector3(0, 0.06f, 0);
                emitter.tank[i] = tank;
                emitter.wheel1[i] = Go("Wheel1", tank.transform);
                emitter.wheel2[i] = Go("Wheel2", tank.transform);
            }
            // Laser starts inactive with two active beams under it, so activating Laser shows both
            // beams.
            emitter.lightObj = Go("Laser", body.transform, false);
            emitter.lightBullet = new[] { Go("Beam0", emitter.lightObj.transform), Go("Beam1", emitter.lightObj.transform) };
            emitter.lightObj1 = Go("Tank11Light", body.transform, false);
            // Five energy objects, Energy0 to Energy4, all start inactive.
            emitter.energys = Enumerable.Range(0, 5).Select(i => Go("Energy" + i, body.transform, false)).ToArray();
            return character;
        }

        static GameObject BuildBoss()
        {
            var root = Go("BossObject");
            var ctrl = root.AddComponent<BossCtrl>();
            // Boss starts inactive. BossObject sits at the origin, so the world position y 0.55
            // set next is also Boss's local position.
            ctrl.boss = Go("Boss", root.transform, false, "Boss");
            ctrl.boss.transform.position = new Vector3(0, 0.55f, 0);
            ctrl.boss.transform.localScale = Vector3.one * 0.3f;
            // At scale 0.3, the sphere collider's default radius of 0.5 gives a world radius of
            // 0.15.
            Sphere(ctrl.boss).isTrigger = true;
            ctrl.boss.AddComponent<Boss>();
            // Range passes a fresh i to each lambda call, so Satellite0 and Satellite1 get their
            // own names. Each satellite keeps the boss's transform.
            ctrl.satellites = Enumerable.Range(0, 2).Select(i =>
            {
                var s = Go("Satellite" + i, root.transform, false, "Satellite");
                s.transform.localScale = Vector3.one * 0.08f;
                Sphere(s).isTrigger = true;
                s.AddComponent<Satellite>().boss = ctrl.boss.transform;
                return s;
            }).ToArray();
            // The boss bullet is a single inactive trigger box under BossObject, not a pooled
            // prefab.
            ctrl.bossBullet = Go("BossBullet", root.transform, false, "BossBullet");
            Box(ctrl.bossBullet, new Vector3(0.05f, 0.12f, 1)).isTrigger = true;
            return root;
        }

        static GameObject EnemyPrefab(Transform prefabs, PhysicMaterial bounce)
        {
            // The pooled unit is the EnemyObject root. The Enemy ball, its Num label and the Elec
            // trigger are siblings under it, so the label and Elec don't take the ball's 0.1
            // scale.
            var root = Go("EnemyObject", prefabs);
            var enemyObject = root.AddComponent<EnemyObject>();
            var ball = Body("Enemy", root.transform, "Enemy", 0.1f);
            // Body has already added a SphereCollider, so GetComponent finds it and gives it the
            // bounce material.
            ball.GetComponent<SphereCollider>().material = bounce;
            ball.AddComponent<MeshRenderer>();
            enemyObject.enemy = ball.AddComponent<Enemy>();
            enemyObject.enemy.numObj = Go("Num", root.transform);
            enemyObject.enemy.numObj.AddComponent<TextMesh>();
            var elec = Go("Elec", root.transform);
            // Elec keeps scale 1, so its trigger sphere has radius 0.5, ten times the ball's 0.05.
            Sphere(elec).isTrigger = true;
            enemyObject.elec = elec.AddComponent<ElecEnemy>();
            return root;
        }

        static GameObject BulletPrefab(string name, Transform prefabs, bool mad)
        {
            var bullet = Go(name, prefabs, true, "Bullet");
            // Scale 0.02 with the default radius gives a trigger sphere of radius 0.01.
            bullet.transform.localScale = Vector3.one * 0.02f;
            Sphere(bullet).isTrigger = true;
            bullet.AddComponent<Bullet>().isMad = mad;
            return bullet;
        }

        /// <summary>A falling thing: a sphere with a rigidbody.</summary>
        static GameObject Body(string name, Transform parent, string tag, float size)
        {
            var go = Go(name, parent, true, tag);
            // At the default radius, size is the sphere's diameter: a Coin at 0.04 is 0.04 across
            // and a prop at 0.06 is 0.06 across.
            go.transform.localScale = Vector3.one * size;
            Sphere(go);
            // Body sets no collider material, so only the enemy ball bounces, because EnemyPrefab
            // sets its material afterwards.
            go.AddComponent<Rigidbody>();
            return go;
        }

        static void BuildParticles(Transform prefabs)
        {
            var pool = Go("ParticlePool").AddComponent<ParticlePool>();
            // Five effect prefabs, in this order, are created with their own active flag on under
            // the inactive Prefabs root.
            pool.effectPrefabs = new[] { "Burst", "Hit", "CoinsFx", "GroundFx", "BossBurst" }.Select(n => Effect(n, prefabs, true)).ToArray();
            pool.coinsExtraPrefab = Effect("CoinsExtraFx", prefabs, true);
            // Boom starts inactive with an active BoomFx child. BoomFx's animator is given an
            // OnBoomOver entry event at 0.6, and BoomAnimEvent sits on that same object.
            pool.boomObj = Go("Boom", pool.transform, false);
            var boomFx = Go("BoomFx", pool.boomObj.transform);
            boomFx.AddComponent<Animator>().AddEntryEvent(0.6f, "OnBoomOver");
            boomFx.AddComponent<BoomAnimEvent>();
            // Ice, Double and Obtain use the animated Effect set-up and start inactive on the
            // pool. Mad and Shield are bare inactive objects with no animator.
            pool.iceObj = Effect("IceFx", pool.transform, false);
            pool.madObj = Go("MadFx", pool.transform, false);
            pool.doubleObj = Effect("DoubleFx", pool.transform, false);
            pool.shieldObj = Go("ShieldFx", pool.transform, false);
            pool.obtainObj = Effect("ObtainFx", pool.transform, false);
        }

        /// <summary>An effect that hides itself when its clip ends.</summary>
        static GameObject Effect(string name, Transform parent, bool active)
        {
            var fx = Go(name, parent, active);
            // Every effect gets the same AminFunc entry event at 0.4 and an ObtainAnimEvent on the
            // same object, whatever the effect's name.
            fx.AddComponent<Animator>().AddEntryEvent(0.4f, "AminFunc");
            fx.AddComponent<ObtainAnimEvent>();
            return fx;
        }

        static GameObject BuildCanvas(GameObject character, GameObject background, GameObject front, GameObject[] effectsBg)
        {
            var canvas = Go("Canvas");
            // UICtrl sits on the Canvas object itself, and the object gets no Canvas component
            // here.
            var ui = canvas.AddComponent<UICtrl>();
            var c = canvas.transform;

            var startObj = Go("StartObject", c);
            var startAnim = startObj.AddComponent<Animator>();
            // Two events on AnimState 2 and 1, each at 0.5, pass their own int, 0 or 1, to
            // AnimFunc. StartAminEvent is added to the same object.
            startAnim.AddClipEvent("AnimState", 2, 0.5f, "AnimFunc", 0);
            startAnim.AddClipEvent("AnimState", 1, 0.5f, "AnimFunc", 1);
            startObj.AddComponent<StartAminEvent>();
            var s = startObj.transform;

            // Panels outside the start screen, so they show whatever it hides.
            var drop = BuildCommonDrop(c);
            // Order matters: DailyReward must exist before OfflineReward, which keeps a reference
            // to it.
            var daily = BuildDailyReward(c);
            var offlineReward = BuildOfflineReward(c, daily);
            var carList = BuildCarList(c, startObj, character);
            var skin = BuildSkinPanel(c, startObj, background, front, effectsBg);
            var noAds = BuildNoAds(c);
            var feedback = BuildFeedback(c);
            BuildLocalAds(c);
            BuildChest(c);
            var ioGame = BuildIOGame(c);
            // Transition starts inactive, with AnimOut events passing 0 and 1 for AnimState 0 and
            // 1, and is stored in UICtrl.
            var transition = Go("Transition", c, false);
            var transitionAnim = transition.AddComponent<Animator>();
            transitionAnim.AddClipEvent("AnimState", 0, 0.3f, "AnimOut", 0);
            transitionAnim.AddClipEvent("AnimState", 1, 0.3f, "AnimOut", 1);
            transition.AddComponent<TransitionAnimEvent>();
            ui.transitionEf = transition;
            ui.loading = Go("Loading", c, false);
            ui.background = background;
            ui.skinObj = skin;
            ui.ioGame = ioGame;
            ui.offline = offlineReward;

            // The start screen's menu.
            var menu = Go("Menu", s);
            // Menu handlers call GetComponent when clicked, not now, so each panel's script must
            // still be on that panel when the button is pressed.
            ui.btnSkin = Btn("BtnSkin", menu.transform, () => skin.GetComponent<SkinAnimEvent>().BtnSkins());
            Btn("BtnCars", menu.transform, () => carList.GetComponent<CarList>().BtnTransition(false));
            Btn("BtnDaily", menu.transform, () => daily.GetComponent<DailyReward>().OnBtnDailys());
            // BtnRank gets no Image: RankList and the Button share the object, and Wire adds the
            // Button. BtnSound adds its own Image before SettingAnimEvent.
            var rank = Go("BtnRank", menu.transform).AddComponent<RankList>();
            Wire(rank.gameObject, rank.onBntRank);
            var sound = Go("BtnSound", menu.transform);
            sound.AddComponent<Image>();
            var setting = sound.AddComponent<SettingAnimEvent>();
            // Each of these sprites carries only a name, sound or soundOff.
            setting.soundSprite = Blank("sound");
            setting.soundOffSprite = Blank("soundOff");
            Wire(sound, setting.BtnSound);
            Btn("BtnNoAds", menu.transform, () => noAds.GetComponent<NoAds>().OnBtnNoAds());
            Btn("BtnFeedback", menu.transform, () => feedback.GetComponent<Feedback>().OnBtnFeedback());
            var modeObj = Go("Mode", menu.transform);
            var mode = modeObj.AddComponent<Mode>();
            // BtnMode is stored as the endless button and BtnMatch as the match button. Both call
            // methods on the Mode component of their parent.
            mode.btnEndless = Btn("BtnMode", modeObj.transform, mode.OnBtnMode);
            mode.btnMatch = Btn("BtnMatch", modeObj.transform, mode.OnBtnIOGame);
            mode.endlessOpenText = Txt("EndlessOpen", modeObj.transform);
            mode.matchOpenText = Txt("MatchOpen", modeObj.transform);
            mode.modeText = Txt("ModeText", modeObj.transform);
            mode.modeMatchText = Txt("ModeMatchText", modeObj.transform);
            mode.modeSprite = Blanks("mode", 2);
            mode.IOGameObj = ioGame;
            mode.gameStars = Go("GameStars", modeObj.transform).transform;
            // Count goes into no field and can be reached only by its path under GameStars.
            Txt("Count", mode.gameStars);

            // The in-game head-up display.
            var hud = Go("Hud", s).transform;
            ui.gameScore = Txt("Score", hud);
            ui.gameBestScore = Txt("BestScore", hud);
            ui.gameCoins = Txt("Coins", hud);
            ui.gameStars = Txt("Stars", hud);
            // Pause is built before BtnPause so that the pause handler can capture the panel.
            var pause = BuildPause(s);
            ui.pause = Btn("BtnPause", hud, () => pause.GetComponent<Pause>().OnBtnPause());
            // hud is already a Transform, so hud.transform is the same Transform.
            ui.stageObj = Go("Stage", hud.transform);
            var st = ui.stageObj.transform;
            ui.stageNow = Txt("StageNow", st);
            ui.nextObj = Go("Next", st);
            ui.stageNext = Txt("StageNext", ui.nextObj.transform);
            // The two boss icons start inactive. Only their GameObjects are stored, not the
            // Images.
            ui.bossLeft = Img("BossLeft", st, false).gameObject;
            ui.bossRight = Img("BossRight", st, false).gameObject;
            ui.lifeBar = Img("LifeBar", st);
            ui.stageBar = Img("StageBar", st);
            ui.progressText = Txt("Progress", st);
            ui.bossIcon_sprites = Blanks("boss", 4);
            // Two objects are named LifeBar, one under Stage and one under EndlessLife, so a path
            // lookup needs the parent to tell them apart.
            ui.endlessLifeObj = Go("EndlessLife", hud.transform, false);
            ui.endlessLifeBar = Img("LifeBar", ui.endlessLifeObj.transform);
            ui.stageEndless = Txt("StageEndless", ui.endlessLifeObj.transform);
            ui.endlessLiving = Txt("Living", hud);
            ui.levelUp = Txt("LevelUp", hud);
            // Txt has no active flag, so LevelUp is switched off after it is created.
            ui.levelUp.gameObject.SetActive(false);
            ui.startShoot = Txt("StartShoot", hud);
            ui.warning = Go("Warning", hud, false);
            ui.warningText = Txt("WarningText", ui.warning.transform);

            BuildUpgrade(s);
            BuildOffline(s);
            BuildBuffs(s);
            // BuildOverPanel runs last, because it finds Chest by name under Canvas, and
            // BuildChest created Chest above.
            BuildOverPanel(s, c.Find("Chest").gameObject);
            return canvas;
        }

        static GameObject BuildPause(Transform s)
        {
            // Pause starts inactive. Each button's label is a child of that button, because Txt is
            // given the button's transform.
            var panel = Go("Pause", s, false);
            var p = panel.AddComponent<Pause>();
            p.best = Txt("Best", panel.transform);
            p.score = Txt("Score", panel.transform);
            p.bestText = Txt("BestText", panel.transform);
            p.scoreText = Txt("ScoreText", panel.transform);
            p.resumeText = Txt("ResumeText", Btn("BtnResume", panel.transform, p.OnBtnResume).transform);
            p.homeText = Txt("HomeText", Btn("BtnRestart", panel.transform, p.OnBtnRestart).transform);
            return panel;
        }

        static void BuildUpgrade(Transform s)
        {
            // UpgradeObject stays active and has an Animator with no clip events. Its tabs, select
            // marks and lists hang directly under it.
            var obj = Go("UpgradeObject", s);
            obj.AddComponent<Animator>();
            var up = obj.AddComponent<UpgradeAnimEvent>();
            up.bg = Go("Bg", obj.transform, false);
            up.firePowerAnim = Go("FirePowerAnim", obj.transform);
            up.coinOfflineAnim = Go("CoinOfflineAnim", obj.transform);
            up.fingerAnim0 = Go("Finger0", obj.transform);
            up.fingerAnim1 = Go("Finger1", obj.transform);
            // All seven arrays have four slots, one for each upgrade type 0 to 3.
            up.upgradeDesc = new Text[4]; up.upgradeValue = new Text[4]; up.upgradeCost = new Text[4];
            up.upgradeBtns = new Button[4]; up.upgradeAnims = new GameObject[4];
            up.selects = new GameObject[4]; up.upgradeList = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // A for loop shares one i across iterations. Without this copy, every tab and
                // upgrade button would see the value after the loop, 4.
                int type = i;
                Btn("Tab" + i, obj.transform, () => up.OnBtnFunc(type));
                up.selects[i] = Go("Select" + i, obj.transform, false);
                // Lists and select marks start inactive.
                var list = Go("List" + i, obj.transform, false);
                up.upgradeList[i] = list;
                up.upgradeDesc[i] = Txt("Desc", list.transform);
                up.upgradeValue[i] = Txt("Value", list.transform);
                up.upgradeBtns[i] = Btn("BtnUpgrade", list.transform, () => up.Upgrade(type));
                // The cost label is a child of its own BtnUpgrade.
                up.upgradeCost[i] = Txt("Cost", up.upgradeBtns[i].transform);
                up.upgradeAnims[i] = Go("Anim", list.transform);
            }
        }

        static void BuildOffline(Transform s)
        {
            var obj = Go("Offline", s);
            var off = obj.AddComponent<Offline>();
            // off.offline refers back to the same object that holds the Offline component.
            off.offline = obj;
            off.offlineTime = Txt("OfflineTime", obj.transform);
            off.offlineCoins = Txt("OfflineCoins", obj.transform);
            off.getText = Txt("GetText", Btn("BtnGet", obj.transform, off.OnBtnGet).transform);
        }

        static void BuildBuffs(Transform s)
        {
            var obj = Go("BuffObject", s);
            var b = obj.AddComponent<BuffObject>();
            b.buff_obj = Go("Buffs", obj.transform);
            // Each buff icon starts inactive under Buffs and has a Buff component, a Fill image
            // and a Tips text. Fill and Tips are reachable only by path.
            GameObject icon(string name)
            {
                var buff = Go(name, b.buff_obj.transform, false);
                buff.AddComponent<Buff>();
                Img("Fill", buff.transform);
                Txt("Tips", buff.transform);
                return buff;
            }
            // Twelve icons in all, each stored in the BuffObject field that matches its name.
            b.buff_ice = icon("Ice"); b.buff_mad = icon("Mad"); b.buff_carmad = icon("CarMad"); b.buff_double = icon("Double");
            b.buff_playerProtect = icon("PlayerProtect"); b.buff_protect = icon("Protect"); b.buff_move = icon("Move");
            b.buff_gravity = icon("Gravity"); b.buff_limit = icon("Limit"); b.buff_big = icon("Big");
            b.buff_separate = icon("Separate"); b.buff_slow = icon("Slow");
        }

        static void BuildOverPanel(Transform s, GameObject chest)
        {
            // OverPanel and both of its halves start inactive. The revive half is stored in the
            // field named pauseObj.
            var panel = Go("OverPanel", s, false);
            var op = panel.AddComponent<OverPanel>();
            op.chestObj = chest;

            op.pauseObj = Go("Revive", panel.transform, false);
            var r = op.pauseObj.AddComponent<Revive>();
            r.progress = Img("Progress", op.pauseObj.transform);
            r.reviveTime = Txt("ReviveTime", op.pauseObj.transform);
            r.continueText = Txt("ContinueText", op.pauseObj.transform);
            r.reviveText = Txt("ReviveText", Btn("BtnRevive", op.pauseObj.transform, r.Reveie).transform);
            r.noThanks = Txt("NoThanks", Btn("BtnNoThanks", op.pauseObj.transform, r.NoThanks).transform);

            op.overObj = Go("Over", panel.transform, false);
            var o = op.overObj.AddComponent<Over>();
            var t = op.overObj.transform;
            // The match block under Over starts inactive, while the score, best and coin texts sit
            // directly under Over.
            o.matchObj = Go("Match", t, false);
            o.rankText = Txt("RankText", o.matchObj.transform);
            o.rank = Txt("Rank", o.matchObj.transform);
            o.stars = Txt("Stars", o.matchObj.transform);
            o.scoreText = Txt("ScoreText", t);
            o.score = Txt("Score", t);
            o.bestText = Txt("BestText", t);
            o.best = Txt("Best", t);
            o.gameCoins = Txt("Coins", t);
            // The button's GameObject is stored, so the whole button can be shown or hidden, and
            // its label is placed under it.
            o.doubleCoins = Btn("BtnDoubleCoins", t, o.DoubleCoins).gameObject;
            o.doubleText = Txt("DoubleText", o.doubleCoins.transform);
            o.doubleScores = Btn("BtnDoubleScore", t, o.DoubleScore).gameObject;
            o.highestText = Txt("HighestText", o.doubleScores.transform);
            o.restartText = Txt("RestartText", Btn("BtnRestart", t, o.Restart).transform);
        }

        static GameObject BuildCommonDrop(Transform c)
        {
            // CommonDrop starts inactive, and so does its UpgradeProp block.
            var panel = Go("CommonDrop", c, false);
            var d = panel.AddComponent<CommonDrop>();
            var t = panel.transform;
            d.dropText = Txt("DropText", t);
            d.dropImage = Img("DropImage", t);
            d.dropCount = Txt("DropCount", t);
            d.collectText = Txt("CollectText", Btn("BtnCollect", t, d.CloseDrop).transform);
            d.doubleObj = Btn("BtnDouble", t, d.BtnDoubleCoins).gameObject;
            d.doubleText = Txt("DoubleText", d.doubleObj.transform);
            d.upgradeProp = Go("UpgradeProp", t, false);
            var u = d.upgradeProp.transform;
            d.lvDescText = Txt("LvDesc", u);
            d.currLvText = Txt("CurrLv", u);
            d.descText = Txt("Desc", u);
            d.currValueText = Txt("CurrValue", u);
            d.addValueText = Txt("AddValue", u);
            // Sprite tables: scene0 to scene13, car0 to car12, gold, and upgrade0 to upgrade3.
            // Each sprite carries only its name.
            d.scenes = Blanks("scene", 14);
            d.cars = Blanks("car", 13);
            d.gold = Blank("gold");
            d.upgradeLvs = Blanks("upgrade", 4);
            return panel;
        }

        static GameObject BuildDailyReward(Transform c)
        {
            var panel = Go("DailyReward", c, false);
            var d = panel.AddComponent<DailyReward>();
            var t = panel.transform;
            d.dailyText = Txt("DailyText", t);
            d.dailyDays = Txt("DailyDays", t);
            d.loginsDays = Txt("LoginDays", t);
            d.signed = Go("Signed", t);
            d.btnSign = Btn("BtnSign", t, d.OnBtnDailyReward);
            d.collectText = Txt("CollectText", d.btnSign.transform);
            // Ten day slots, Day0 to Day9. Each has Icon, Frame, Mark and Day children that are
            // reachable only by path.
            d.dailyRewards = Enumerable.Range(0, 10).Select(i =>
            {
                var slot = Go("Day" + i, t);
                Img("Icon", slot.transform);
                Go("Frame", slot.transform);
                Go("Mark", slot.transform);
                Txt("Day", slot.transform);
                return slot;
            }).ToArray();
            // Eleven reward sprites, reward0 to reward10.
            d.spriteRewards = Blanks("reward", 11);
            Btn("BtnClose", t, d.OnBtnClose);
            return panel;
        }

        static GameObject BuildOfflineReward(Transform c, GameObject daily)
        {
            var panel = Go("OfflineReward", c, false);
            var o = panel.AddComponent<OfflineReward>();
            var t = panel.transform;
            o.daily = daily;
            o.offlineText = Txt("OfflineText", t);
            o.offlineTimeText = Txt("OfflineTime", t);
            o.offlineCoin = Txt("OfflineCoin", t);
            o.tipsText = Txt("Tips", t);
            // Both buttons call the same method: false for the plain collect and true for the
            // doubled one.
            o.collectText = Txt("CollectText", Btn("BtnCollect", t, () => o.BtnGetOfflineCoins(false)).transform);
            o.doubleText = Txt("DoubleText", Btn("BtnDouble", t, () => o.BtnGetOfflineCoins(true)).transform);
            return panel;
        }

        static GameObject BuildCarList(Transform c, GameObject startObj, GameObject character)
        {
            var panel = Go("CarList", c, false);
            var l = panel.AddComponent<CarList>();
            var t = panel.transform;
            // The car list keeps the start screen and the character, both built before it.
            l.startObj = startObj;
            l.character = character;
            l.locked = Go("Locked", t, false);
            l.unlockDesc = Txt("UnlockDesc", l.locked.transform);
            l.shapeText = Txt("ShapeText", t);
            l.shapeAttrText = Txt("ShapeAttr", t);
            l.shapeProgress = Img("ShapeProgress", t);
            l.goldText = Txt("GoldText", t);
            l.goldAttrText = Txt("GoldAttr", t);
            l.goldProgress = Img("GoldProgress", t);
            // Products 1, 4 and 2 are cars 10, 11 and 12.
            l.buy1 = Btn("Buy1", t, () => l.Buy(1)).gameObject;
            l.price1 = Txt("Price", l.buy1.transform);
            l.buy2 = Btn("Buy2", t, () => l.Buy(4)).gameObject;
            l.price2 = Txt("Price", l.buy2.transform);
            l.buy3 = Btn("Buy3", t, () => l.Buy(2)).gameObject;
            l.price3 = Txt("Price", l.buy3.transform);
            // Range passes a fresh i to each lambda call, so car i's click passes its own i, 0 to
            // 12, without the copy that BuildUpgrade needs.
            l.cars = Enumerable.Range(0, 13).Select(i => Entry("Car" + i, t, () => l.OnBtnCar(i))).ToArray();
            Btn("BtnBack", t, () => l.BtnTransition(true));
            return panel;
        }

        /// <summary>A car or scene entry: its button, its lock with progress, its selection frame.</summary>
        static GameObject Entry(string name, Transform parent, UnityAction onClick)
        {
            // Only the Icon child carries the click. The Lock image starts hidden with its icon
            // and progress text under it, and Selected starts hidden too.
            var entry = Go(name, parent);
            Btn("Icon", entry.transform, onClick);
            var lockObj = Img("Lock", entry.transform, false);
            Go("LockIcon", lockObj.transform);
            Txt("Progress", lockObj.transform);
            Go("Selected", entry.transform, false);
            return entry;
        }

        static GameObject BuildSkinPanel(Transform c, GameObject startObj, GameObject background, GameObject front, GameObject[] effectsBg)
        {
            var panel = Go("SkinPanel", c, false);
            var k = panel.AddComponent<SkinAnimEvent>();
            var t = panel.transform;
            k.startObj = startObj;
            k.background = background;
            k.front = front;
            k.effectsBg = effectsBg;
            k.locked = Go("Locked", t, false);
            k.unlockDesc = Txt("UnlockDesc", k.locked.transform);
            k.sprite = Blanks("bg", 14);
            k.fronts = Blanks("front", 14);
            // Thirteen skin entries, Skin0 to Skin12, each passing its own index to OnBtnSkin.
            k.skins = Enumerable.Range(0, 13).Select(i => Entry("Skin" + i, t, () => k.OnBtnSkin(i))).ToArray();
            Btn("BtnBack", t, k.BtnBack);
            return panel;
        }

        static GameObject BuildNoAds(Transform c)
        {
            // NoAds starts inactive, and Restored starts inactive under it.
            var panel = Go("NoAds", c, false);
            var n = panel.AddComponent<NoAds>();
            var t = panel.transform;
            n.title = Txt("Title", t);
            // Product 3 is the no-ads pack.
            n.buyObj = Btn("BtnBuy", t, () => n.Buy(3)).gameObject;
            n.price = Txt("Price", n.buyObj.transform);
            n.restoredObj = Go("Restored", t, false);
            // The restore label is a child of BtnRestore.
            n.restoreText = Txt("RestoreText", Btn("BtnRestore", t, n.Restore).transform);
            Btn("BtnClose", t, n.Close);
            return panel;
        }

        static GameObject BuildFeedback(Transform c)
        {
            var panel = Go("Feedback", c, false);
            var f = panel.AddComponent<Feedback>();
            f.feedbackText = Txt("FeedbackText", panel.transform);
            f.feedbackMsg = Txt("FeedbackMsg", panel.transform);
            Btn("BtnGo", panel.transform, f.BtnGotoFb);
            Btn("BtnClose", panel.transform, f.Close);
            return panel;
        }

        static void BuildLocalAds(Transform c)
        {
            // Besides StartObject, LocalAds is the only direct child of Canvas created active.
            // Both ad buttons call the same OpenAds handler.
            var panel = Go("LocalAds", c);
            var a = panel.AddComponent<LocalAds>();
            a.adList = Enumerable.Range(0, 2).Select(i => Btn("Ad" + i, panel.transform, a.OpenAds).gameObject).ToArray();
            Btn("BtnClose", panel.transform, a.CloseAds);
        }

        static void BuildChest(Transform c)
        {
            var panel = Go("Chest", c, false);
            var ch = panel.AddComponent<Chest>();
            ch.chestProp = Go("ChestProp", panel.transform);
            // ChestProp's animator gets one GetReward event at 0.5 on AnimState 1 with no int
            // argument. ChestOpen is given the Chest panel as parentNode.
            ch.chestProp.AddComponent<Animator>().AddClipEvent("AnimState", 1, 0.5f, "GetReward");
            ch.chestProp.AddComponent<ChestOpen>().parentNode = panel;
            ch.btnOpen = Btn("BtnOpen", panel.transform, ch.BtnOpen).gameObject;
            ch.openText = Txt("OpenText", ch.btnOpen.transform);
            ch.btnSkip = Btn("BtnSkip", panel.transform, ch.BtnSkip).gameObject;
        }

        static GameObject BuildIOGame(Transform c)
        {
            // IOGame starts inactive. Its StartPanel is active under it, while Ranking starts
            // hidden with five rows, Row0 to Row4.
            var panel = Go("IOGame", c, false);
            var io = panel.AddComponent<IOGame>();
            io.matchTitle = Txt("Title", panel.transform);
            io.startPanel = Go("StartPanel", panel.transform);
            Btn("BtnStart", io.startPanel.transform, io.OnBtnStart);
            Btn("BtnClose", io.startPanel.transform, io.OnBtnClose);
            io.rankingPanel = Go("Ranking", panel.transform, false);
            io.rankRows = Enumerable.Range(0, 5).Select(i => Txt("Row" + i, io.rankingPanel.transform)).ToArray();
            return panel;
        }

        // Building blocks.
        static GameObject Go(string name, Transform parent = null, bool active = true, string tag = null)
        {
            var go = new GameObject(name);
            // SetParent with false keeps local position zero, rotation identity and scale one, so
            // a new child starts at its parent's origin instead of keeping world coordinates.
            if (parent != null) go.transform.SetParent(parent, false);
            if (tag != null) go.tag = tag;
            // The object is switched off last, after parenting and tagging, so it is already
            // inactive when a caller adds components.
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>
        /// Txt always creates an active object. Callers switch it off afterwards when needed, as
        /// with LevelUp.
        /// </summary>
        static Text Txt(string name, Transform parent) => Go(name, parent).AddComponent<Text>();

        static Image Img(string name, Transform parent, bool active = true) => Go(name, parent, active).AddComponent<Image>();

        static Button Btn(string name, Transform parent, UnityAction onClick)
        {
            // Btn puts an Image on the object, then Wire adds the Button and the click listener.
            var go = Go(name, parent);
            go.AddComponent<Image>();
            return Wire(go, onClick);
        }

        static Button Wire(GameObject go, UnityAction onClick)
        {
            var button = go.AddComponent<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        static BoxCollider Box(GameObject go, Vector3 size)
        {
            var box = go.AddComponent<BoxCollider>();
            // The box size is in the object's local units, such as 3 by 0.2 by 2 for the ground.
            box.size = size;
            return box;
        }

        /// <summary>
        /// The sphere keeps its default radius of 0.5, so the object's scale alone sets its size.
        /// </summary>
        static SphereCollider Sphere(GameObject go) => go.AddComponent<SphereCollider>();

        // Missing art: blank placeholders.
        static Sprite Blank(string name) => new Sprite { name = name };

        /// <summary>
        /// Names are numbered from 0, so Blanks("mode", 2) gives mode0 and mode1.
        /// </summary>
        static Sprite[] Blanks(string prefix, int count) => Enumerable.Range(0, count).Select(i => Blank(prefix + i)).ToArray();
    }
}
