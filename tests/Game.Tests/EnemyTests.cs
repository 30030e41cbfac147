using UnityEngine;
using Xunit;

public class EnemyTests
{
    private static float Vx(string name) { return Scene.Get<Rigidbody2D>(name).velocity.x; }

    [Fact]
    public void EnemyWalksAndTurnsOnContact()
    {
        Scene.Load("Stage1");
        var enemy = GameObject.Find("Enemy").transform;
        Scene.Frames(60);
        Assert.InRange(enemy.position.x, 560, 590);
        Assert.Equal(-30, Vx("Enemy"));
        Scene.Frames(150);
        Assert.Equal(-1, enemy.localScale.x);
        Assert.Equal(30, Vx("Enemy"));

        // One turn at the fence, whichever frames the physics steps fall in.
        for (int k = 0; k < 12; k++)
        {
            Scene.Load("Stage1");
            enemy = GameObject.Find("Enemy").transform;
            enemy.position = new Vector3(560 + k * 0.25f, enemy.position.y, 0);
            int turns = 0;
            for (int i = 0; i < 200; i++)
            {
                float facing = enemy.localScale.x;
                Scene.Frames(1);
                if (enemy.localScale.x != facing) turns++;
            }
            Assert.Equal(1, turns);
        }
    }

    [Fact]
    public void NewEnemyWalksHurtsOnTouchFlinchesAndDies()
    {
        Scene.Load("Stage1");
        Scene.Frames(30);
        var enemy = GameObject.Find("New_Enemy");
        Assert.Equal(1100, enemy.transform.position.x, 1);
        Scene.PlaceAt(1060);
        Scene.Frames(40);
        Assert.True(enemy.transform.position.x < 1100);
        Assert.Equal(90, Scene.Player.GetComponent<PlayerHP>().HP);
        Scene.Frames(60);
        enemy.transform.position = Scene.Player.transform.position + new Vector3(30, 12, 0);
        Scene.Press("z");
        Scene.Frames(2);
        Assert.Equal(1, enemy.GetComponent<EnemyHP>().HP);
        Assert.True(Scene.Field<bool>(enemy.GetComponent<New_Enemy>(), "isFlinched"));
        Scene.Frames(30);
        Assert.True(enemy.GetComponent<SpriteRenderer>().enabled);
        Assert.NotEqual(0, enemy.GetComponent<Rigidbody2D>().velocity.x);
        enemy.transform.position = Scene.Player.transform.position + new Vector3(30, 12, 0);
        Scene.Press("z");
        Scene.Frames(2);
        Assert.True(enemy == null);
    }

    [Fact]
    public void EnemySampleTurnsAfterItsRunTimeOrAtAWallHurtsAndFlinches()
    {
        Scene.Load("Stage1");
        Scene.PlaceAt(1400);
        var sample = Scene.Get<Enemy_Sample>("Enemy_Sample");
        Scene.Frames(60);
        Assert.Equal(-30, Vx("Enemy_Sample"));
        Scene.Frames(130);
        Assert.Equal(30, Vx("Enemy_Sample"));

        Scene.Load("Stage1");
        Scene.PlaceAt(1400);
        sample = Scene.Get<Enemy_Sample>("Enemy_Sample");
        sample.MaxRunTime = 100;
        Scene.Frames(220);
        Assert.Equal(30, Vx("Enemy_Sample"));

        Scene.Frames(10);
        Scene.PlaceAt(sample.transform.position.x - 15);
        Scene.Frames(2);
        Assert.Equal(90, Scene.Player.GetComponent<PlayerHP>().HP);
        Scene.Frames(100);
        Scene.PlaceAt(sample.transform.position.x - 30);
        Scene.Press("z");
        Assert.Equal(2, sample.EnemyHP);
        Assert.True(Scene.Field<bool>(sample, "isFlinched"));
        Assert.Equal(0, Vx("Enemy_Sample"));
    }

    [Fact]
    public void Enemy2PatrolsTwoSecondsEachWay()
    {
        Scene.Load("Stage1");
        Scene.Frames(60);
        Assert.Equal(30, Vx("Enemy2"));
        Scene.Frames(70);
        Assert.Equal(-30, Vx("Enemy2"));
    }

    [Fact]
    public void Enemy3FiresATamaEveryAttackWait()
    {
        Scene.Load("Stage1");
        Scene.Frames(170);
        Assert.Null(GameObject.Find("Tama(Clone)"));
        Scene.Frames(15);
        Assert.Single(Host.Objects().FindAll(o => o.name == "Tama(Clone)"));
        Scene.Frames(180);
        Assert.Equal(2, Host.Objects().FindAll(o => o.name == "Tama(Clone)").Count);
    }

    [Fact]
    public void TamaFliesOutHoversThenAimsAtThePlayerAndHurts()
    {
        Scene.Load("Stage1");
        Scene.Frames(100);
        Scene.PlaceAt(2450);
        Scene.Frames(85);
        var tama = GameObject.Find("Tama(Clone)");
        Assert.Equal(150, tama.GetComponent<Rigidbody2D>().velocity.x, 1);
        Scene.Frames(35);
        Assert.Equal(Vector2.zero, tama.GetComponent<Rigidbody2D>().velocity);
        Assert.InRange(tama.transform.position.x, 2680, 2690);
        Scene.Frames(30);
        Assert.True(tama.GetComponent<Rigidbody2D>().velocity.x < -100);
        Scene.Frames(150);
        Assert.True(tama == null);
        Assert.Equal(90, Scene.Player.GetComponent<PlayerHP>().HP);
    }

    [Fact]
    public void AWeaponRemovesTamaAndRefillsTheGauge()
    {
        Scene.Load("Stage1");
        var ts = Scene.Get<Timeisstoped>("MasterObject");
        ts.StopTime = 1;
        Scene.Frames(100);
        Scene.PlaceAt(2550);
        Scene.Frames(82);
        var tama = GameObject.Find("Tama(Clone)");
        tama.transform.position = Scene.Player.transform.position + new Vector3(24, 14, 0);
        Scene.Press("z");
        Scene.Frames(2);
        Assert.True(tama == null);
        Assert.Equal(1.3f, ts.StopTime, 2);
        Assert.Equal(100, Scene.Player.GetComponent<PlayerHP>().HP);
    }

    [Fact]
    public void EnemyScriptPatrolsFiresItsShotWhenSeenAndTheShotComesBack()
    {
        Scene.Load("Stage1");
        var enemy = GameObject.Find("EnemyScript");
        var shot = enemy.transform.Find("Shot");
        Scene.Frames(90);
        Assert.Equal(3100, enemy.transform.position.x, 1);
        Scene.PlaceAt(2950);
        Scene.Frames(70);
        Assert.Null(shot.parent);
        Assert.Equal(200, shot.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(enemy.transform.position.x > 3100);
        Scene.Frames(60);
        Assert.Same(enemy.transform, shot.parent);
        Assert.False(shot.GetComponent<SpriteRenderer>().enabled);
        Scene.Frames(60);
        Assert.Equal(-1, enemy.transform.localScale.x);
    }

    [Fact]
    public void HodaikunFiresAnArcingShotThatComesBackAfterLanding()
    {
        Scene.Load("Stage1");
        var fire = GameObject.Find("Hodaikun").transform.Find("HodaiFire");
        Scene.PlaceAt(3450);
        Scene.Frames(125);
        Assert.Null(fire.parent);
        var rb = fire.GetComponent<Rigidbody2D>();
        Assert.Equal(-100, rb.velocity.x, 1);
        float vy = rb.velocity.y;
        Scene.Frames(10);
        Assert.True(rb.velocity.y < vy);
        Scene.Frames(100);
        Assert.Equal("Hodaikun", fire.parent.name);

        // A short wait fires again only when the shot is back, not from mid-air.
        GameObject.Find("Hodaikun").GetComponent<HodaikunScript>().WaitTime = 0.3f;
        for (int i = 0; i < 60 && fire.parent != null; i++) Scene.Frames(1);
        vy = rb.velocity.y;
        Scene.Frames(30);
        Assert.Null(fire.parent);
        Assert.True(rb.velocity.y < vy - 80);
    }

    [Fact]
    public void EnemyBookBobsAndHurtsOnTouch()
    {
        Scene.Load("Stage2");
        Scene.PlaceAt(500);
        var book = GameObject.Find("Enemy_book").transform;
        float low = 1000, high = -1000;
        for (int i = 0; i < 120; i++)
        {
            Scene.Frames(1);
            low = System.Math.Min(low, book.position.y);
            high = System.Math.Max(high, book.position.y);
        }
        Assert.InRange(high - low, 30, 45);
        book.position = Scene.Player.transform.position + new Vector3(0, 16, 0);
        Scene.Frames(2);
        Assert.Equal(90, Scene.Player.GetComponent<PlayerHP>().HP);
    }

    [Fact]
    public void JumpEnemyWalksBobbing()
    {
        Scene.Load("Stage2");
        Scene.PlaceAt(950);
        var rb = Scene.Get<Rigidbody2D>("Jump_Enemy");
        Scene.Frames(1);
        Assert.Equal(-30, rb.velocity.x);
        float first = rb.velocity.y;
        Scene.Frames(30);
        Assert.NotEqual(first, rb.velocity.y);
        Assert.True(rb.transform.position.x < 1100);

        // Running into the player turns it round.
        Scene.PlaceAt(rb.transform.position.x - 25);
        Scene.Frames(12);
        Assert.Equal(30, rb.velocity.x);

        // Inside a ground trigger it turns once and walks out.
        Scene.Load("Stage2");
        Scene.PlaceAt(950);
        rb = Scene.Get<Rigidbody2D>("Jump_Enemy");
        var zone = new GameObject("Zone") { tag = "Ground" };
        zone.transform.position = rb.transform.position;
        var box = zone.AddComponent<BoxCollider2D>();
        box.size = new Vector2(60, 60);
        box.isTrigger = true;
        Scene.Frames(90);
        Assert.True(System.Math.Abs(rb.transform.position.x - zone.transform.position.x) > 42);
    }

    [Fact]
    public void ImitateEnemyMirrorsThePlayersVelocity()
    {
        Scene.Load("Stage2");
        Scene.PlaceAt(1450);
        Scene.Frames(10, "right");
        Assert.Equal(-100, Vx("Imitate_Enemy"));
        Assert.Equal(-1, GameObject.Find("Imitate_Enemy").transform.localScale.x);
        Scene.Frames(10, "left");
        Assert.Equal(100, Vx("Imitate_Enemy"));
    }

    [Fact]
    public void MathTeacherFacesThePlayerAndThrowsSpinningRulers()
    {
        Random.InitState(1);
        Scene.Load("Stage2");
        Scene.PlaceAt(1950);
        var teacher = GameObject.Find("MathTeacher").transform;
        Scene.Frames(5);
        Assert.Equal(-1, teacher.localScale.x);
        Scene.Frames(140);
        var ruler = GameObject.Find("Jougi(Clone)");
        Assert.True(ruler.GetComponent<Rigidbody2D>().velocity.x < 0);
        Assert.Equal(-360, ruler.GetComponent<JougiBundoki>().RotSpeed);
        var turn = ruler.transform.rotation.z;
        Scene.Frames(5);
        Assert.NotEqual(turn, ruler.transform.rotation.z);

        GameObject up = null;
        for (int i = 0; i < 600 && up == null; i++)
        {
            Scene.Frames(1);
            up = GameObject.Find("Jougi_Ue(Clone)");
        }
        var arc = up.GetComponent<Rigidbody2D>();
        Assert.True(arc.velocity.y > 0);
        Scene.Frames(60);
        Assert.True(arc.velocity.y < 0);
        Assert.True(up.transform.position.x < teacher.position.x);
    }

    [Fact]
    public void MathTeacherFlinchesWhenHitThenWalksOn()
    {
        Scene.Load("Stage2");
        Scene.PlaceAt(1950);
        var teacher = Scene.Get<MathTeacher>("MathTeacher");
        teacher.canStopAct = true;
        teacher.StopActFrame = 20;
        teacher.AttackWait = 100;
        Scene.Frames(30);
        Scene.PlaceAt(teacher.transform.position.x - 30);
        Scene.Press("z");
        Scene.Frames(2);
        Assert.Equal(0, Vx("MathTeacher"));
        Scene.Frames(30);
        Assert.NotEqual(0, Vx("MathTeacher"));
    }

    [Fact]
    public void BoneEnemyThrowsABookThatArcsUnderGravity()
    {
        Scene.Load("Stage2");
        Scene.PlaceAt(2450);
        Scene.Frames(125);
        var book = GameObject.Find("Kyoukasyo(Clone)").GetComponent<Rigidbody2D>();
        float vy = book.velocity.y;
        Scene.Frames(12);
        Assert.True(book.velocity.y < vy - 50);
    }

    [Fact]
    public void TekiStretchesAndShrinks()
    {
        Scene.Load("Stage2");
        Scene.PlaceAt(3000);
        var teki = GameObject.Find("Teki").transform;
        Scene.Frames(95);
        Assert.Equal(3, teki.localScale.y);
        Scene.Frames(70);
        Assert.Equal(1, teki.localScale.y);
    }

    [Fact]
    public void YudouHomesOnThePlayerAndIsRemovedOnReachingIt()
    {
        Scene.Load("Stage2");
        Scene.PlaceAt(3500);
        var yudou = GameObject.Find("Yudou");
        float last = 1000;
        for (int i = 0; i < 600 && yudou != null; i++)
        {
            last = Vector2.Distance(yudou.transform.position, Scene.Player.transform.position + new Vector3(0, 16, 0));
            Scene.Frames(1);
        }
        Assert.True(yudou == null);
        Assert.True(last < 30);
    }

    [Fact]
    public void PenFallsUntilTheGroundHurtsOnTouchAndGoes()
    {
        Scene.Load("Stage3");
        Scene.PlaceAt(600);
        var pen = GameObject.Find("Pen_fall");
        Scene.Frames(30);
        Assert.True(pen.transform.position.y < 140);
        Scene.Frames(30);
        Assert.Equal(92, Scene.Player.GetComponent<PlayerHP>().HP);
        Assert.Equal("fall", pen.GetComponent<AudioSource>().oneShot.name);
        Scene.Frames(35);
        Assert.True(pen == null);
    }

    [Fact]
    public void SensorsAndContactDamage()
    {
        Scene.Load("Stage1");
        Scene.Frames(5);
        var feet = GameObject.Find("Enemy2").transform.Find("Feet");
        Assert.True(feet.GetComponent<Groundcheck>().IsGround());
        Assert.True(feet.GetComponent<Enemycollision>().isOn);
        Scene.PlaceAt(GameObject.Find("Enemy2").transform.position.x - 15);
        Assert.Equal(90, Scene.Player.GetComponent<PlayerHP>().HP);

        Scene.PlaceAt(1400);
        var sample = GameObject.Find("Enemy_Sample");
        sample.GetComponent<Enemy_Sample>().MaxRunTime = 100;
        var check = sample.transform.Find("Check").GetComponent<EnemyCollisionCheck_Sample>();
        Assert.False(check.isOn);
        bool touched = false;
        for (int i = 0; i < 250; i++)
        {
            Scene.Frames(1);
            touched |= check.isOn;
        }
        Assert.True(touched);
    }
}
