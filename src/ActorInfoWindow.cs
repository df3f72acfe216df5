/*
 * Shows a window that describes the unit, item or enemy selected in CampManager: a title texture
 * at the top, a description taken from a table for the current language, and a button that closes
 * the window. Start fills m_desc with ActorID values cast to int as indexes. OnMyWindow reads
 * CampManager.Inst.m_actorID, shows the NULL entry's lock text instead whenever
 * CampManager.Inst.m_unlock is false, and on the button click destroys this object and puts
 * CampManager back in its MAIN state. SetupGUI sizes the button from the CloseBut style and the UI
 * scale. Update and OnGUI forward to SimpleWindow's OnUpdate and OnMyGUI.
 */
using UnityEngine;

public class ActorInfoWindow : SimpleWindow {
    
    /// <summary>
    /// Each member's position is its index into m_desc, from Melee at 0 to NULL at 42, so moving or
    /// inserting a member shifts every later index; members are not grouped by name, since
    /// Monster3_4 comes after FrogKing.
    /// </summary>
    public enum ActorID
    {
        Melee,        //战士
        LongRange,    //弓箭手
        BeastMaster,  //驯化师
        Giant,        //大力士
        Spear,        //渔夫
        Wizard,

        Wolf,
        Fly,         //宠物飞行
        Frog,         //宠物河蛙

        Box,  //箱子
        TimeStop,  //时间停止器
        Trap_Land,  //捕兽笼
        Poision,    //毒药

        Bomb,
        Stone,
        CUP,

        Monster1_1,    //蘑菇
        Monster1_2,
        Monster1_3,
        Monster1_4,
        Monster1_5,

        Monster2_1,    //饥饿狼
        Monster2_2,    //树精
        Monster2_3,
        Monster2_4,
        Monster2_5,

        Monster3_1,
        Monster3_2,
        Monster3_3,

        Fly1,          //猪鼻蝙蝠
        Fly2,          //钢嘴秃鹫
        Fly3,          //蓝龙
        Fly4,          //红鼻蝙蝠
        Fly5,          //冰雪秃鹫

        FlyDrgonKing,  //飞龙王
        FrogKing,       //青蛙王

        Monster3_4,

        Monster_SmallDragon,
        ChineseDragon,
        DragonWarrior,
        Spark,
        Dark,
        /// <summary>
        /// Not an empty value: it is the slot for the locked-entry message that OnMyWindow shows
        /// when the selection is not unlocked.
        /// </summary>
        NULL
    };

    /// <summary>
    /// Drawn centered at the top of the window, scaled by m_UIScale.
    /// </summary>
    public Texture m_Title;
    /// <summary>
    /// Button size, filled by SetupGUI from the CloseBut background texture and rescaled on every
    /// window draw.
    /// </summary>
    private float m_butWidth = 0;
    private float m_butHeight = 0;
    /// <summary>
    /// 50 slots against the 43 ActorID values, so 43 to 49 stay null; an enum with more than 50
    /// members would index past the end.
    /// </summary>
    protected string[] m_desc = new string[50];
    // Use this for initialization
    void Start () {
        // Language 0 fills the Chinese table and 1 the English one; any other value leaves every
        // slot null, so the window shows no text.
        if (GameData.Language == 0)
        {
            // Entries for placeable units put each stat on its own line with \n, so the label
            // shows them as a stacked list before the longer background text.
            m_desc[(int)ActorID.Melee] = "职业:战士\n攻击力:高\n攻击范围:小\n攻击速度:中等\n弱点:不能对空、对水作战\n特长:无\n介绍:野人部落最勇猛的勇士,有惊人的战斗力,冲锋陷阵,无所畏惧!喜欢挑战困难,用击败最强大的敌人来证明自己的能力!";
            m_desc[(int)ActorID.LongRange] = "职业:弓箭手\n攻击力:低\n攻击范围:大\n攻击速度:快\n弱点:对陆、对水较弱\n特长:对空攻击力加倍\n介绍:野人部落最优秀的猎手,身体敏捷,反应迅速!喜欢使用弓箭作为武器,对陆地单位攻击力较弱,但对飞行单位具有可怕的杀伤力!";
            m_desc[(int)ActorID.BeastMaster] = "职业:驯兽师\n攻击力:低\n攻击范围:中等\n攻击速度:慢\n弱点:不能对水作战,攻击力较低\n特长:攻击附加虚弱效果,可以带宠物作战\n介绍:集美貌与野性于一体,善于驯服野兽!使用鞭子作为武器,可以让敌人进入虚弱状态,防御力大幅度下降!";
            m_desc[(int)ActorID.Giant] = "职业:大力士\n攻击力:极高\n攻击范围:极大\n攻击速度:极慢\n弱点:攻击速度慢\n特长:无\n介绍:吼!!!我是大力士,别看我笨重,要数力量我最大!部落里的体力活基本都由大力士承担!拥有最强的攻击力和最慢的攻击速度,善于投掷巨型石头攻击敌人!";
            m_desc[(int)ActorID.Spear] = "职业:渔夫\n攻击力:中等\n攻击范围:大\n攻击速度:快\n弱点:对陆、对空较弱\n特长:对水作战攻击力增加\n介绍:只要是河里面的猎物,就绝对逃脱不了渔夫的眼睛!喜欢使用矛或鱼叉作为武器,进攻快速、准确!对水中的敌人有特效,还能对付天上的敌人!";
            m_desc[(int)ActorID.Wizard] = "职业:舞娘\n攻击力:无\n攻击范围:无\n攻击速度:无\n弱点:无法进攻\n特长:使周围的伙伴能力增强且不会在夜晚入睡\n介绍:啦啦啦!我是快乐的小舞娘!使用手鼓激励周围伙伴,提高攻击力和攻击速度,在夜晚通过吵闹的声音更能防止伙伴们进入睡眠状态!";
            m_desc[(int)ActorID.Wolf] = "职业:宠物狼\n攻击力:低\n攻击范围:小\n攻击速度:中等\n弱点:成长性差\n特长:学习技能后可以一定概率攻击力加倍,夜间不睡觉\n介绍:被驯化的饿狼,据说是它们就是现代狗类的祖先,喜欢使用锋利的爪子进行攻击,只能建造在驯兽师周围!";
            m_desc[(int)ActorID.Frog] = "职业:宠物蛙\n攻击力:低\n攻击范围:中等\n攻击速度:中等\n弱点:成长性差\n特长:学习技能后一定概率攻击带毒,夜间不睡觉\n介绍:由红皮蛙驯化而得!由于脾气变得温顺,连皮肤也变成了温和的绿色!它们喜欢用唾液进行远距离攻击,只能建造在驯兽师周围!";
            m_desc[(int)ActorID.Fly] = "职业:宠物蝙蝠\n攻击力:低\n攻击范围:大\n攻击速度:快\n弱点:成长性差\n特长:无\n介绍:由猪鼻蝙蝠驯化而得,是驯兽师最喜欢的宠物!它使用超音波作为攻击手段,对天空单位有特效!只能建造在驯兽师周围!";

            // Items and enemies get one paragraph each, with no stat lines.
            m_desc[(int)ActorID.CUP] = "介绍:奖杯!游戏通关的证明!";
            m_desc[(int)ActorID.Stone] = "介绍:原始的大石头,被砸到很危险!";
            m_desc[(int)ActorID.Bomb] = "介绍:图腾炸弹,野人部落科技含量最高的武器,要隔几秒才爆炸,威力巨大,但不能炸到空中单位!";
            m_desc[(int)ActorID.Box] = "介绍:箱子,把它们扔到水里后,可以将藏在水中的敌人逼出来!";
            m_desc[(int)ActorID.TimeStop] = "介绍:寒冷的冰块,会产生巨大的能量,将时间凝固!";
            m_desc[(int)ActorID.Trap_Land] = "介绍:笼子,捕猎道具,使它用捕杀怪物,可以获取更多的肉,它的威力不是很大,适合放在战场后方埋伏好!";
            m_desc[(int)ActorID.Poision] = "介绍:秘制的毒药,价格昂贵,可以使怪物中毒,不停的减少体力,对付强大的敌人有特效!";
            
            m_desc[(int)ActorID.Monster1_1] = "草帽菇:因为有像草帽一样的大头而得名!肉质爽滑,味道鲜美,是野人们最喜欢的食物之一!";
            m_desc[(int)ActorID.Monster1_2] = "犄角蝌蚪:顾名思义,是浑身布满犄角的蝌蚪!由于含有大量蛋白质的缘故,经常被野人们猎杀!";
            m_desc[(int)ActorID.Monster1_3] = "红皮蛙:因为通红的身体而得名!味道鲜美,体内却含有剧毒,因此野人中流传着\"拼死吃红蛙\"的谚语!";
            m_desc[(int)ActorID.Monster1_4] = "夜草帽:草帽菇的亚种,经常在夜晚出没,含有剧毒,千万不能吃啊!";
            m_desc[(int)ActorID.Monster1_5] = "夜犄角:犄角蝌蚪的亚种,经常在夜晚出没,体内流淌的毒素不断从皮肤渗出,是相当危险的怪物!";
            m_desc[(int)ActorID.Monster2_1] = "饥饿狼:由于饥饿过渡,眼神中充满着对食物的渴望!不过,实在是跑不动啊!";
            m_desc[(int)ActorID.Monster2_2] = "树精:游走在黑森林中的树精,吃苦耐劳是他们的优点!对于野人们而言,却是上好的干柴!";
            m_desc[(int)ActorID.Monster2_3] = "恶魔监军:怪兽军团的绝对主力!冷酷、无情、凶悍,是非常棘手的敌人!";
            m_desc[(int)ActorID.Monster2_4] = "铁甲鳄鱼:坚硬的皮肤上覆盖着更为坚硬的铠甲,手持流星锤,是攻守兼备的可怕敌人!";
            m_desc[(int)ActorID.Monster2_5] = "夜树精:黑森林树精的亚种,喜欢在夜晚出没!比树精更耐打,威力更强!";
            m_desc[(int)ActorID.Fly1] = "猪鼻蝙蝠:拥有猪鼻子的小蝙蝠,不仅能用超声波定位,还有猪一样的嗅觉!";
            m_desc[(int)ActorID.Fly2] = "钢嘴秃鹫:带着一副铁齿铜牙的秃鹫!从高空锁定目标后,一个俯冲便能抓获猎物的狠角色!";
            m_desc[(int)ActorID.Fly3] = "蓝龙:天空之王的喽啰,飞行速度较慢,但拥有强壮的体格,攻击力也颇为可观!";
            m_desc[(int)ActorID.Fly4] = "红鼻蝙蝠:猪鼻蝠的亚种,因为经常处于愤怒状态,身体总是散发出红色光芒!";
            m_desc[(int)ActorID.Fly5] = "冰雪秃鹫:钢嘴鹫的亚种,喜欢在冬天出没,非常耐寒!它的羽毛是野人们过冬的必备品!";

            m_desc[(int)ActorID.Monster3_1] = "破坏之王:手持双刀的异形将军,由于喜欢破坏一切事物,被冠以\"破坏之王\"的名号!";
            m_desc[(int)ActorID.Monster3_2] = "鹿大师:隐居在黑森林深处一心修炼武艺的鹿大师,现在被冰雪女王控制住了灵魂,成为了地面部队的一名将军!";
            m_desc[(int)ActorID.Monster3_3] = "冰雪女王:这次事件的肇事者,不仅能力出众,还拥有控制所有动物的能力,必须被消灭!";
            m_desc[(int)ActorID.FlyDrgonKing] = "天空之王:曾经是统帅天空中所有动物的龙王!现在被冰雪女王所控制,成为了天空部队的指挥官!";
            m_desc[(int)ActorID.FrogKing] = "巨蛙王:青蛙中的青蛙!凭借巨大的体型压倒各路青蛙坐上王位的大块头!实力不容小觑!";
            m_desc[(int)ActorID.Monster3_4] = "牛魔王:原名牛大仙,是龙之谷的守护人!被龙虾米打败后成为了牛魔王,企图把龙之谷的岩浆引入野人们的村庄,彻底消灭野人!";
            m_desc[(int)ActorID.Monster_SmallDragon] = "龙虾米:龙之谷事件的元凶,就是他们控制了火龙神的思想,借用火龙神的身体为非作歹!成群结队出现的他们,已经毁灭了许多村庄,而下一个目标正是我们的野人部落!";
            m_desc[(int)ActorID.ChineseDragon] = "火龙:龙之谷的统治者,是野人们的偶像之一!无意中被龙虾米控制了思想,变得狂暴异常!火龙拥有超长的身躯和极高的防御力,是非常可怕的敌人!";

            m_desc[(int)ActorID.DragonWarrior] = "职业:神龙大侠\n攻击力:中等\n攻击范围:中\n攻击速度:普通\n弱点:不能对空\n特长:范围攻击\n介绍:在龙之谷修炼的野人侠客,希望用岩浆的炙热来锻炼自己的侠肝义胆!能够用意念控制宝剑,对范围内的所有敌人发动攻击!";
            m_desc[(int)ActorID.Spark] = "烟花:从遥远而又神秘的东方国度传入的烟花,能够在夜晚的天空发出美丽的火花,同时,还能对全屏的敌人造成可观的伤害!";
            m_desc[(int)ActorID.Dark] = "职业:黑暗龙虾\n攻击力:高\n攻击范围:小\n攻击速度:中等\n弱点:初期能力弱\n特长:可以积累经验最高升至10级\n介绍:宿于恶魔塔中的小生命,可以通过攻击手段吸取能量(经验值)从而提升自己的等级!当它消灭敌人时会获得更多的经验值!它也可以攻击水中和空中的敌人,但效果弱!";
            // Shown for any locked selection, whatever m_actorID holds.
            m_desc[(int)ActorID.NULL] = "它被锁住了!\n你需要完成更多关卡来解开这个宝箱!";
            
        }
        else if (GameData.Language == 1)
        {
            // English entries go to the same ActorID slots as the Chinese ones, so switching
            // language changes only the text.
            m_desc[(int)ActorID.Melee] = "Swordsman\nAttack power: strong\nDefense area: small\nAttack speed: medium\nWeakness: can not defend against aerial attack\nStrength: most effective for close combat\nBackground: The braviest among the wild tribes. He has great attack power,enjoys challenges and tries to attack the strongest enemy to prove his ability.";
            m_desc[(int)ActorID.LongRange] = "Archer\nAttack power: weak\nDefense area: wide\nAttack speed: fast\nWeakness: power is weak against ground enemy\nStrength: deadly against flying enemy\nBackground: Bow and arrow is his weapon of choice. Has quick reflex and is deadly against anything that flies.";
            m_desc[(int)ActorID.BeastMaster] = "Tamer\nAttack power: weak\nDefense area: medium\nAttack speed: slow\nWeakness: damage to enemy is low\nStrength: can tame animals and organize them around her to help fight enemy\nBackground: She is wild and beautiful. The whip is her weapon and she can weaken the enemy's strength to make them more vulnerable to soldiers' attack.";
            m_desc[(int)ActorID.Giant] = "Giant\nAttack power: extremely high\nDefense area: extremely wide\nAttack speed: very slow\nWeakness: very slow\nStrength: ultra strong\nBackground: Although slow but he is the strongest in the tribe (can pick up anything). Throwing heavy objects is his hobby and these flying objects can be deadly.";
            m_desc[(int)ActorID.Spear] = "Fisherman\nAttack power: medium\nDefense area: wide\nAttack speed: fast\nWeakness: weak agaist ground and sky enemy.\nStrength: strong against enemy in water.\nBackground: Spear is his weapon of choice and nothing in the water can escape his eyes. He can also shot at the sky.";
            m_desc[(int)ActorID.Wizard] = "Dancer\nAttack power: N/A\nInfluence area: small\nAttack speed: N/A\nWeakness: can not attack\nSpecialty: keeps soldiers around her awake at night and increase their speed and power.\nBackground: She is the cheerleader of the tribe. She provides the music and the excitement to keep soldiers awake at night.";
            m_desc[(int)ActorID.Wolf] = "Pet Wolfdog\nAttack power: weak\nDefense area: small\nAttack speed: medium\nWeakness: slow growth\nStrength: Does not sleep at night and can be trained to double its attack power with certain probability\nBackground: She is the tamed Wolfdog and is the ancestor of the common dog according to wild legend. She attacks with her sharp paw.";
            m_desc[(int)ActorID.Frog] = "Pet Frog\nAttack power: weak\nDefense area: medium\nAttack speed: medium\nWeakness: slow growth\nStrength: Do not sleep at night and can be trained to attack with poisonous saliva\nBackground: She is tamed from the Red Skin Frog. Because of the much Tamer nature, her skin also changed to a cooler green color. Pet Frog attack with her saliva.";
            m_desc[(int)ActorID.Fly] = "Pet Bat\nAttack power: weak\nDefense area: wide\nAttack speed: fast\nWeakness: slow growth\nStrength: Do not sleep at night\nBackground: Tamed from the \"Snout Bat\". He is Tamer's favorite pet. He attacks with ultrasound and is the most effective against aerial attack.";

            m_desc[(int)ActorID.CUP] = "Trophy: Official proof of completion!";
            m_desc[(int)ActorID.Stone] = "Giant stone from the black forest, Can be deadly when hit.";
            m_desc[(int)ActorID.Bomb] = "The Red Bomb: Most advanced weaponry. It is a time bomb - that will explode in a few seconds after it is placed. It is very powerful but can not affect enemy in the sky.";
            m_desc[(int)ActorID.Box] = "Wooden Crate: It floats on water. It can block waterway and forces enemy to come out of the water.";
            m_desc[(int)ActorID.TimeStop] = "Freezing Ice: It can \"freeze\" time and makes everything stop with its enormous release of energy.";
            m_desc[(int)ActorID.Trap_Land] = "Cage: It is used to capture animals. If an animal is captured with this cage, you can collect more meat from it. It is not very strong and should be placed at the end of the battlefield.";
            m_desc[(int)ActorID.Poision] = "Mysterious Poison: A very precious potion. It can poison the strongest animals and can reduce their strength. It can affect animals for extended period of time.";

            m_desc[(int)ActorID.Monster1_1] = "Straw Hat Mushroom: Its name comes from its look. It is very \"delicious\" and is the favorite food for the wildmen.";
            m_desc[(int)ActorID.Monster1_2] = "Horn Tadpole: A giant tadpole that is covered with spiky horns. It is rich with protein and is the most hunted animal by the wildmen.";
            m_desc[(int)ActorID.Monster1_3] = "Red Skin Frog: Known for its bright red color. Its meat is most delicious but its body contains poison. If you don't prepare it properly, you may die from eating its meat.";
            m_desc[(int)ActorID.Monster1_4] = "Dark Straw Hat Mushroom: It's a mutation from the Straw Hat Mushroom. It comes out mostly at night. Since it is highly poisonous, don't even think about eating it.";
            m_desc[(int)ActorID.Monster1_5] = "Dark Horn Tadpole: It's a mutation from the Horn Tadpole. It appears mostly at night. The poison from his body leaks out from his skin and can be very dangerous.";
            m_desc[(int)ActorID.Monster2_1] = "Hungry Wolfdog: They are the most hungry bunch. But since they are too hungry, they are too weak to run fast.";
            m_desc[(int)ActorID.Monster2_2] = "Tree Spirit: Wanderers of the black forest. They are the most hard working group. For wildmen, they are just good burning firewood.";
            m_desc[(int)ActorID.Monster2_3] = "Devil General: A major force behind the animal army. Fearless, he is one of the most powerful enemy.";
            m_desc[(int)ActorID.Monster2_4] = "Armored Alligator: The toughest animal of all with its tough skin and tougher armor covering its body.";
            m_desc[(int)ActorID.Monster2_5] = "Dark Tree Spirit: It's a mutated version of the Tree Spirit. Likes to appear at night. It's much tougher than the Tree Spirit.";
            m_desc[(int)ActorID.Fly1] = "Snout Bat: A bat with a pig snout. It not only can use ultrasound to detect object's position, but also has a good sense of smell from its pig snout.";
            m_desc[(int)ActorID.Fly2] = "Steel Beak Eagle: With its steel beak and fast speed, it's the most feared animal in the wild.";
            m_desc[(int)ActorID.Fly3] = "Blue Dragon: He is the helper to the Giant flying dragon. Although slow, he has a powerful body and attack.";
            m_desc[(int)ActorID.Fly4] = "Red Snout Bat: It's a mutated version of the Snout Bat. It's always angry so its skin is always red.";
            m_desc[(int)ActorID.Fly5] = "Ice Bald Eagle: A mutated version of the Steel Beak Eagle. It likes to appear in winter. Its thick feather keeps it warm in the cold weather. Its feather is also needed by the wildmen, particularly for the winter months.";

            m_desc[(int)ActorID.Monster3_1] = "Armadillo Devil: With his huge double swords, he is the king of destruction.";
            m_desc[(int)ActorID.Monster3_2] = "Deer Devil: He is the master of Kongfu living deep in the Black forest. He is now possessed by the Ice Devil and become a general in her army.";
            m_desc[(int)ActorID.Monster3_3] = "Ice Devil: She is the evil instigator and organizer behind this war. She has unusual ability and can control the mind and body of all animals in the wild. She must be detroyed!";
            m_desc[(int)ActorID.FlyDrgonKing] = "Ruler of the sky: This giant flying dragon was the ruler of the sky. Now he is possessed by the Ice Devil and has become the master general of her army.";
            m_desc[(int)ActorID.FrogKing] = "Giant Frog: Ruler of the waterway.With his giant body, he is the king of all frogs. Don't be fooled by his look, he is deadly.";
            m_desc[(int)ActorID.Monster3_4] = "Bull Devil: He was the protector of the Dragon Valley. But after defeated by the evil lobsters (possessed by the Evil Ice Queen), he turned into the Bull Devil. He attemps to bring the hot lava from the volcano to the villages to destroy all the wild tribes.";
            m_desc[(int)ActorID.Monster_SmallDragon] = "Evil Lobsters: They are the culprit of the Dragon Valley attack. They possessed the fire dragon and use its powerful body to do evil. They come in teams and have already destroyed many villages. Our wild tribe is their next target.";
            m_desc[(int)ActorID.ChineseDragon] = "Fire Dragon: He was the ruler of the Dragon Valley and respected spiritual leader. But after being possessed by the little evil lobsters, he became violent. He has very long body and extremely high defense power. An enemy to fear.";

            m_desc[(int)ActorID.DragonWarrior] = "Dragon Warrior\nAttack power: medium\nDefense area: medium\nAttack speed: medium\nWeakness: can not defend against aerial attack\nStrength: multiple attack\nBackground: Training in the Dragon Valley, the dragon warriors use the hot lava heat to train their body and soul. They can mind-control their weapons and can attack enemies from all directions simultaneously.";
            m_desc[(int)ActorID.Spark] = "Firework: Came from a far away asian country, fireworks can light up the evening sky and can damage all the enemies on screen!";
            m_desc[(int)ActorID.Dark] = "Dark Lobster\nAttack power: extremely high\nDefense area: small\nAttack speed: slow\nSpecialty: Can accumulate experience points and upgrade to level 10\nDescription: Small creature living inside the Tower. Can gain energy (Experience Points) by attacking enemy in order to upgrade itself. Use it to attack enemy to gain more EXP.";
            m_desc[(int)ActorID.NULL] = "It's locked.\nYou need to complete more levels to unlock this treasure box.";

        }
    }

    /// <summary>
    /// Calls the base setup first, then takes the button size from the CloseBut background texture.
    /// The scale has a floor of 0.8: a 128 pixel texture becomes 102.4 at m_UIScale 0.6 and 192 at
    /// 1.5. Below a scale of 0.5 the window is also stretched to the full screen size. The button
    /// drawn in OnMyWindow uses the butbonus style but takes its size from CloseBut.
    /// </summary>
    protected override void SetupGUI()
     {
         base.SetupGUI();
         m_butWidth = GUI.skin.GetStyle("CloseBut").normal.background.width;
         m_butHeight = GUI.skin.GetStyle("CloseBut").normal.background.height;
         if (m_UIScale < 0.8f)
         {
             m_butWidth *= 0.8f;
             m_butHeight *= 0.8f;
         }
         else
         {
             m_butWidth *= m_UIScale;
             m_butHeight *= m_UIScale;
         }
         if (m_UIScale < 0.5f)
         {
             m_wndWidth = Screen.width;
             m_wndHeight = Screen.height;
         }
     }

	// Update is called once per frame
	void Update () {
        // Per-frame work is left to SimpleWindow's OnUpdate.
        OnUpdate();
	}

    void OnGUI()
    {
        // GUI.skin is global to every OnGUI caller, so the window's skin is set on each pass
        // before any of its controls are drawn.
        GUI.skin = m_Skin;
        OnMyGUI();
    }

    /// <summary>
    /// Draws the window contents on each GUI pass, after the base class has drawn its own part.
    /// </summary>
    override protected void OnMyWindow(int id)
    {
        base.OnMyWindow(id);

        // Centers the title: x is half the window width minus half the scaled title width, so an
        // 800 wide window with a 400 wide title at scale 1 puts it at 200.
        GUI.DrawTexture(new Rect(m_wndWidth * 0.5f - m_Title.width * m_UIScale * 0.5f, m_wndHeight * 0.03f, m_Title.width * m_UIScale, m_Title.height * m_UIScale), m_Title, ScaleMode.StretchToFill);

        // The selected entry comes from CampManager as an ActorID and is cast to its index in
        // m_desc.
        int i = (int)CampManager.Inst.m_actorID;
        // A locked selection always shows the NULL slot's lock text instead of the selected entry.
        if (!CampManager.Inst.m_unlock)
        {
            i = (int)ActorID.NULL;
        }

        // The text area starts 15% from the left and 25% from the top and fills 70% of the window
        // in each direction; the label wraps or clips according to the skin's label style.
        GUI.Label(new Rect(m_wndWidth * 0.15f, m_wndHeight * 0.25f, m_wndWidth * 0.7f, m_wndHeight * 0.7f), m_desc[i]);

        // 取二者之间较大值，保证UIScale 不为0
        float uiScale = m_UIScale;
        if (uiScale < 0.5f)
            uiScale = 0.5f;

        float but1Width = m_butWidth;
        float but1Height = m_butHeight;
        float but1Y = m_wndHeight - m_wndHeight * 0.1f - but1Height * 1.2f;
        // Sizes are recomputed on every draw, so the button and, for scales under 0.5, the window
        // follow changes to the screen size.
        SetupGUI();
       

        // Below a scale of 0.5 the window fills the screen, so the inset scale becomes the window
        // texture width over the screen width: a 512 pixel texture on a 1024 pixel screen gives
        // 0.5.
        float wndScale = m_UIScale;
        if (wndScale < 0.5f)
        {
            wndScale = (float)m_WindowPic.width / Screen.width;
        }

        // Places the button at the bottom right: its left edge is 25 scaled pixels plus 1.2 button
        // widths in from the right, and its top is a 10% margin plus 1.1 button heights up from
        // the bottom.
        if (GUI.Button(new Rect(m_wndWidth - 25 * wndScale - m_butWidth * 1.2f, m_wndHeight - m_wndHeight * 0.1f - m_butHeight * 1.1f, m_butWidth, m_butHeight), string.Empty, "butbonus"))
		{
			// Unity destroys objects at the end of the frame, so the state change on the next line
			// still runs; it returns CampManager to its main state.
			Destroy(gameObject);
            CampManager.Inst.m_State.SetState(CampManager.MAIN.Instance);
		}
    }
}
