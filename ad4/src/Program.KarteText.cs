/*
 * Builds two tables for the case-record screens: the text of each character's record pages, and,
 * for each episode key, which lines of which pages that episode reveals. InitializeKarteText first
 * fills str_kar_text, indexed by character constant, then page, then line. It then sizes AddKarte
 * so every entry has one slot per character and, under it, one per page of that character. Finally
 * it assigns each entry its ep key and its line-index lists. The line lists point at positions in
 * the text arrays, so inserting or deleting a string shifts the meaning of every list that touches
 * that page.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using AudioVideoPlayback = Microsoft.DirectX.AudioVideoPlayback;

namespace ad4
{
    public partial class Program{
        /// <summary>
        /// Takes no input and returns nothing. It assigns new arrays to both str_kar_text and
        /// AddKarte, so a second call replaces both tables wholesale and discards whatever they
        /// held.
        /// </summary>
        private static void InitializeKarteText()
        {
            // These constants are the outer index into both str_kar_text and every
            // add_cha_page_line. They must stay distinct and below Max, or the text and the reveal
            // lists would address different characters.
            int KAE = 0;
            int AKA = 1;
            int SYU = 2;
            int ASA = 3;
            int MAY = 4;
            int SUZ = 5;
            // Max fixes the outer length of str_kar_text and of each entry's add_cha_page_line. A
            // new character needs a new constant below Max, and its pages must be filled before
            // the AddKarte loop runs.
            int Max = 6;

            // Only the character dimension is sized here; each character's page count is set by
            // its own assignment below, KAE with four pages and the rest with three.
            str_kar_text = new string[Max][][];

            //楓:kae
            str_kar_text[KAE] = new string[4][];        //ページ
            // Every page 0 follows one layout: indices 0 to 9 are profile heading and value pairs,
            // 10 is an empty line, 11 is the section heading, 12 is the first ■ dated heading, and
            // the body follows. Here the body runs to index 19, giving 20 lines.
            str_kar_text[KAE][0] = new string[] { 
                "・年齢：16歳",
                "・性別：男性",
                "・職業：",
                "　清春高等学校2年生　(11月10日より復学)",
                "・主な症状：",
                "　他者との対面時に極度の緊張状態に陥る。",
                "・通院の経緯:",
                "　前病院からの継続診療の為、通院先を変更。",
                "・Es能力：",
                "　anthropophobia",
                "",
                "・診療内容",
                "■11/1 (土) 8:00～10:30",
                "北守新都市へ向かう車の中で楓は精神科医と",
                "自身の病状やこれからの暮らしについて",
                "会話をする。",    
                 "車が新都市に入った頃、楓の母から",
                "暫く会えなくなったと電話がかかる。",
                "4年振りの帰郷に対する不安を募らせながら",
                "楓の新生活が幕を開ける。"};
            // Later pages are runs of blocks, each a ■ heading followed by body lines, with an
            // empty string between blocks. On this page the blocks start at 0, 9 and 18, the
            // blanks sit at 8 and 17, and the page has 24 lines (0 to 23).
            str_kar_text[KAE][1] = new string[] { 
                "■11/3 (月) 19:30～20:00",
                "11/1は新しい生活の準備をしている内に",
                "1日が過ぎてしまう。",
                "11/2は外出し、3年前の新都市との違いに",
                "驚きながらも各地を回る。",
                "11/3は偶然麻由と遭遇し一緒に食事をする。",
                "自身の精神疾患が改善していることを",
                "自覚する。",
                "",
                "■11/5 (水) 20:00～20:30",
                "11/4に久し振りに母と再会し",
                "母と一緒に新都市への住民登録や清春高校への",
                "復学の手続きを済ませる。",
                "11/5は外出し、市立図書館へ行った後",
                "ARA上篠尾店に寄り、武狂闘源を初プレイする。",
                "その際に涼華と出会い",
                "楓は何故かARAでバイトをすることになる。",    
                "",
                "■11/8 (土) 23:00～23:30",
                "11/6。バイトで失敗したり茜と遭遇したりと",
                "対人関係の失敗を重ね、Es能力が再発する。",
                "11/8まで誰とも遭遇出来ない状況が続く。",
                "そんな中、真田に発見され助言を貰った楓は",
                "Es能力を解除し、母達との再会を果たす。"};
            // Blocks start at 0, 7 and 14, with blanks at 6 and 13; 19 lines in all, so the
            // highest valid index is 18.
            str_kar_text[KAE][2]= new string[] { 
                "■11/10 (月) 20:00～20:30",
                "11/9は先日の礼を言う為真田を探しに中央公園へ。",
                "そこで行われていた武狂闘源の大会を見に来ていた",
                "茜達と出会いSNSにフレンド登録する。",
                "その後ARAにバイトへ行き、涼華の祝勝会を行う。",
                "11/10は復学初日。緊張するが問題なく過ごす。",
                "",
                "■11/12 (水) 20:00～20:30",
                "11/11は学校生活2日目。",
                "特に問題なく過ごし、茜達との会話も弾む。",
                "バイト先では真田を見つけARCに登録。",
                "11/12も同じように学校の後、バイトに行くが",
                "そこで体調の悪そうな涼華を発見し、心配する。",
                "",
                "■11/13 (木) 8:00～8:30",   
                "11/12、麻由を市外に逃がす為、奔走。",
                "Es能力を再発することを決め、真田に連絡を取る。",
                "アドバイスを受け病院に戻り",
                "麻由を連れて、無事に市外へと逃げる。"   
            };
            // Two blocks, starting at 0 and 9, with a blank at 8; 16 lines (0 to 15).
            str_kar_text[KAE][3]= new string[] { 
                "■11/14 (金) 21:00～21:30",
                "11/13。",
                "麻由を逃した為帰宅が朝になり午後から登校する。",
                "学校で茜に絡まれ勉強を教えることになる。",
                "11/14は学校にて試験を行う。",
                "その後ARAで白井と再会。",
                "武狂闘源で白井に負けた事を悔む涼華と",
                "翌日アウルモールに行く事を約束する。",
                "",
                "■11/16 (日) 20:00～20:30",
                "11/15、アウルモールを訪れ茜達と遭遇。" ,
                "直後テロ事件が発生する。",
                "Es能力を使用し茜達と協力して客を避難させた後",
                "涼華と合流する為セントラルタワーへ向かう。",
                "タワー内部の様子をネットに公開する事で",
                "テロ事件を無事に解決する。"
            };

            //茜:aka
            str_kar_text[AKA] = new string[3][];        //ページ
            // Same page 0 layout as KAE, but the body ends at index 17, so the page holds 18
            // lines.
            str_kar_text[AKA][0] = new string[] { 
                "・年齢：17歳",
                "・性別：女性",
                "・職業：",
                "　清春高等学校2年生",
                "・主な症状：",
                "　フラッシュバックによる精神状態・体調悪化。",
                "・通院の経緯:",
                "　前任からの引き継ぎによる継続診療。",
                "・Es能力：",
                "　flashback",
                "",
                "・診療内容",
                "■11/2 (日) 15:00～15:30",
                "11/1、いつもの休日と同じように部活をこなす中",
                "自身の担当医が変更になることに不安を募らせる。",
                "11/2、診療の為に部活を早めに切り上げ",
                "病院内を散策した後、緊張を抱えながら",
                "診療室の扉をノックする。"
            };
            // Blocks start at 0, 7 and 15, with blanks at 6 and 14; 22 lines (0 to 21).
            str_kar_text[AKA][1] = new string[] {
                "■11/4 (火) 20:30～21:00",
                "11/3、普段通りに登校し日常を過ごすも",
                "担当医が変更になった不安から精神状態が悪化。",
                "11/4は友人の気遣いで街に遊びに行くが",
                "そこで突然爆発事件に巻き込まれる。",
                "爆発がトラウマと重なり状態はさらに悪くなる。",
                "",
                "■11/7 (金) 17:30～18:00",
                "11/5、診療に慣れ始め生活にもゆとりが戻るが",
                "街で楓を見掛け声をかけるが逃走されたりする。",
                "11/6。",
                "家族と共に墓参りに行こうとするが",
                "フラッシュバックが起きて断念。",
                "学校から帰った後、疾患について弟と口論になる。",
                "",
                "■11/8 (土) 13:30～14:30",
                "11/8、弟と共に中央公園の慰霊碑を訪れる。",
                "父の死以降初めてテロの関連施設に行く事が出来",
                "安心していると、突然の爆発事件が起きる。",
                "自身が爆発を予言したことに戸惑っていると",
                "それを目撃したアサトから",
                "すぐに病院に行くようにと命令される。"
            };
            // Blocks start at 0, 8 and 17, with blanks at 7 and 16; 25 lines (0 to 24).
            str_kar_text[AKA][2] = new string[]{            
                "■11/11 (火) 17:00～18:00",
                "11/9、友人と中央公園で武狂闘源の大会を観戦。",
                "楓にも再会し、会話する。",
                "その後、涼華の祝勝会に参加する。",
                "11/10、学校でも快調に過ごすことが出来る。",
                "母が同席した診療では",
                "テロ事件について追想し、過去と向き合う。",
                "",
                "■11/14 (金) 19:30～20:00",
                "11/12、学校を休み母と墓参りに行く。",
                "初めて父の墓前に立ち、今までの自分を悔いる。",
                "その後決心して3年ぶりにアウルモールへ行き",
                "そこでEs能力の発動を抑えられるようになる。",
                "11/13、学校では試験を翌日に控え勉強。",
                "11/14、惨敗し翌日は気晴らしにアウルモールへ",
                "行くことを友人と約束する。",
                "",
                "■11/17 (月) 19:00-19:30",
                "11/15、遊びに訪れたアウルモールで",
                "楓と共にテロに巻き込まれる。",
                "3年前の状況から展開を予測しテロによる爆発から",
                "人々を守ることに成功する。",
                "その後、セントラルタワーへ移動。",
                "涼華に合流後、Es能力を用いて政府にけん制をかけ",
                "事件を解決に導く。"
            };
            //修:syu
            str_kar_text[SYU] = new string[3][];        //ページ
            // Page 0 layout with the body at 13 to 17; 18 lines.
            str_kar_text[SYU][0] = new string[] {
                "・年齢：35歳",
                "・性別：男性",
                "・職業：",
                "　会社員(AREA FRONT開発部門勤務/休職中)",
                "・主な症状：",
                "　テロ当時の想起による体調悪化と虚脱感。",
                "・通院の経緯:",
                "　前任からの引き継ぎによる継続診療。",
                "・Es能力：",
                "　reenactment",
                "",
                "・診療内容",
                "■11/3 (月) 13:00～13:30",
                "11/1、自身に課した日課をこなしつつ過ごす。",
                 "夜、会社の同期と食事に出掛け互いの近況を話す。",
                "11/2は週課となっている妻の墓参りへと出掛けるが",
                "テロ時のフラッシュバックが起き",
                "それ以降体調が著しく悪化する。"
            };
            // Blocks start at 0, 7 and 15, with blanks at 6 and 14; 21 lines (0 to 20).
            str_kar_text[SYU][1]=new string[]{            
                "■11/5 (水) 19:00～19:30",
                "11/3はアサトを食事に誘いそこで亜矢乃と出会う。",
                "直後に自動車の事故に巻き込まれるが",
                "アサトと亜矢乃を無事に助け出す。",
                "11/5にはSAKURA MALLに出かけ本を探す。",
                "訪れたAR機器の専門店で薬物中毒の男に襲われる。",
                "",
                "■11/8 (土) 20:00～20:30",
                "11/6、AREA FRONTに休職中の経過報告へ行く。",
                "11/7は亜矢乃と再会し逃走中の犯罪者が",
                "脩と亜矢乃を人質に取り図書館に立て篭もる。",
                "11/8、アサトから中央公園に呼び出され",
                "自身がEs能力患者であることを知らされる。",
                "その後慰霊碑前で爆発事件に遭遇する。",
                "",
                "■11/11 (火) 20:00～20:30",
                "11/9、Es能力についての調査を進める。",
                "11/10、前例のプログラムをアサトから渡される。",
                "その後、アサトと共にレストランへ。",
                "そこで公平と麻由に遭遇し、一緒に食事をとる。",
                "11/11、妻の墓参りに北守霊園を訪れる。"
            };
            // Two blocks, starting at 0 and 5, with a blank at 4; 11 lines (0 to 10).
            str_kar_text[SYU][2]=new string[]{ 
                "■11/14 (金) 21:00～21:30",        
                "11/14、精神科医に翌日のテスト計画について",
                "説明する。",
                "精神科医に依頼され、3年前の過去について語る。",
                "",
                "■11/16 (日) 20:40～21:20",
                "11/15、アサトと共にAREA FRONTで作業を行う。",
                "再演によるテロが始まった後、アサトが亜矢乃を",
                "連れて来て、3人で拘束される。",
                "11/16、隙をついてテロリストの制圧に成功。",
                "死者を出さずに事件を解決する。"         
            };

            //アサト:asa
            str_kar_text[ASA] = new string[3][];        //ページ
            // Page 0 layout with a longer body, 13 to 20; 21 lines.
            str_kar_text[ASA][0] = new string[] { 
                "・年齢：28歳",       
                "・性別：女性",       
                  "・職業：",
                "　国家機関職員",
                "・主な症状：",
                "　白昼夢のような症状と、それによる現実感喪失。",
                "・通院の経緯:",
                "　来院時に、上記症状が発生したため。",
                "・Es能力：",
                "　depersonalization",
                "",
                "・診療内容",
                "■11/7 (金) 14:00～15:00",       
                "11/5、オーバーレイログの調査をしている中で",
                "複数のARが関連すると思われる事件に行き着く。",     
                "テロ再発の可能性もあるとして上層部に連絡。",      
                "11/6、テロ組織の構成員が接触してくる。",     
                "11/8、診療室での会話の途中に突然の白昼夢に",
                "襲われ図書館の事件に意識を奪われる。",     
                "新都市で発生している複数のEs能力の兆候に",
                "不安を募らせる。"
            };
            // Blocks start at 0, 9 and 16, with blanks at 8 and 15; 23 lines (0 to 22).
            str_kar_text[ASA][1] = new string[] { 
                "■11/10 (月) 16:00～16:30",        
                "11/8、中央公園で脩に再演を起こさせ",     
                "脩がEs能力患者であることを認識させる。",     
                "直後、爆発事件が起き、付近にいた茜のEs能力を",     
                "疑い病院に行くよう命令する。",     
                "11/9、Es能力患者の可能性がある亜矢乃を訪ね",     
                "精神科の診療を勧める。",     
                "また、公平に接触し協力を仰ぐ。",     
                "",      
                "■11/11 (火) 18:00～18:30",
                "11/10、脩の解析作業を手伝う。",
                "その後、気分転換の為にレストランへ出掛ける。",     
                "そこで、公平と麻由に遭遇し、共に食事する。",     
                "11/11、診療時に亜矢乃は実在しないと聞かされ",     
                "アサトがEs能力患者である事が決定的となる。",
                "",
                "■11/12 (水) 20:50～21:15",      
                "11/12、公平と協力し都市ARのデータ奪取に",     
                "成功するが脱出時に公平が殺害されてしまう。",     
                "公平の最後の依頼通りに、麻由に事実を伝え",    
                "公平の部下にデータを渡す。",     
                "その後、脩に会いデータの解析を依頼し",    
                "精神科医の元へと向かう。"          
            };
            // Blocks start at 0 and 8, with an empty string at 7. The whitespace-only source line
            // after that string is not an array element, so it does not shift the indices; 15
            // lines (0 to 14).
            str_kar_text[ASA][2] = new string[] { 
                "■11/14 (金) 20:00～21:00",         
                "11/13。",      
                "白昼夢で亜矢乃の姿を見る機会が増えていく。", 
                "我慢が出来なくなり亜矢乃に接触するが", 
                "逆にアサトの身勝手さを指摘される。", 
                "その後、脩宅でEs能力解消プログラムの", 
                "完成目処が立ったと聞かされる。", 
                "",  
                     
                "■11/16 (日) 13:10～13:40", 
                "11/15、再演が起こりテロリストに拘束される。", 
                "脩の3年前の記憶を頼りに展開を予測し死者を",
                "出さずにその場を収めるが亜矢乃を庇い傷を負う。", 
                "落ち着いた後、自身の行動を省みて", 
                "Es能力と亜矢乃について理解し",
                "亜矢乃を受け入れることを決める。"      
            };


            //麻由:may
            str_kar_text[MAY] = new string[3][];        //ページ
            // Page 0 layout with the body at 13 to 16; 17 lines.
            str_kar_text[MAY][0] = new string[] { 
                "・年齢：29歳",
                "・性別：女性",
                  "・職業：",
                "　会社員(国立AR総合研究所勤務)",
                "・主な症状：",
                "　トラウマの想起により不眠症状が併発。",
                "・通院の経緯:",
                "　前病院からの継続診療の為、通院先を変更。",
                "・Es能力：", 
                "　Stockholm syndrome",
                "",
                "・診療内容",
                "■11/2 (日) 16:00～16:30",
                "11/1、土曜日はのんびりとネットサーフィン等を",
                "しつつ時間を潰す。",     
                "11/2は珍しく公平と共にアウルモールを回り",
                "充実した一日を過ごす。"
            };
            // Blocks start at 0, 7 and 14, with blanks at 6 and 13; 21 lines (0 to 20).
            str_kar_text[MAY][1] = new string[] { 
                "■11/4 (火) 21:00～21:30" ,
                "11/3は有休のため、ほとんど日課になっている",     
                "ARに関する調査を進める。", 
                "その後、一人で外出した先で楓に再会し",
                "食事を共にする。",     
                "11/4は通常通り出勤し、平穏無事に過ごす。",     
                "",      
                "■11/7 (金) 20:30～21:00",     
                "11/5、出勤時に公平が送ってくれる事になる。",     
                "11/6は悪夢にうなされている所を起こして貰う。",
                "その後、前日と同じ様にコウヘイに送られて出勤。" ,
                "11/7は自社の会社説明会に社員として参加し",     
                "そこで涼華と出会い会話する。",      
                "",      
                "■11/9 (日) 18:00～18:30",  
                "11/8、疲れた様子で仕事に出かけようとする公平を",
                "引き止めて、ARAへ向かう。" ,
                "涼華にゲームの説明を受けて公平と遊び" ,     
                "互いに気晴らしになったと満足する。" ,     
                "11/9、翌日は友人に日頃の悩みについて相談する。",
                "その後、ARAで涼華の祝勝会に参加する。" 
            };
            // Blocks start at 0, 8 and 17, with blanks at 7 and 16; 25 lines (0 to 24).
            str_kar_text[MAY][2] = new string[] { 
                "■11/11 (火) 19:30～20:00",     
                "11/10、公平との関係に悩みながら日常を過ごす。" ,     
                "夜は、公平とレストランに出掛ける。",
                "その際、アサトと脩に遭遇し食事を共にする。",     
                "帰宅後、我慢できずに公平を問いただすと",     
                "セントラルタワーに侵入する計画がある事を",     
                "聞かされ、公平の無事を信じて待つ事を決める。",     
                "",
                "■11/12 (水) 20:25～21:00",     
                "11/11、公平の帰りを待って必ず再会することを",     
                "約束する。",     
                "11/12、ひたすら無事を信じて待っていると",     
                "アサトから突然の訃報が届き、精神科医の元へ",     
                "逃げるようにと、公平の最後の言葉を伝えられる。",     
                "診療室では、話を聞いていた楓が麻由を市外に",     
                "逃がす為に、動き出す。",      
                "",
                "■11/16 (日) 15:40～16:30",
                "11/15、市外のニルヴァーナ拠点から",     
                "戻ってきていた麻由は、計画に参加する。",     
                "瀬下達とAR総研を占拠するが即座に包囲される。",     
                "11/16、満身創痍の公平が現れ、Es能力が発動。",     
                "その後、公平と瀬下によってAR総研から",     
                "脱出させられる。",     
                "麻由は公平の遺志を継ぐ為に生きることを決める。"  
            };
            //涼華:suz
            str_kar_text[SUZ] = new string[3][];        //ページ
            // Page 0 layout with the body at 13 to 16; 17 lines.
            str_kar_text[SUZ][0] = new string[] { 
                "・年齢：21歳",
                "・性別：女性",
                  "・職業：",
                "　北守新都市大学3年生",
                "・主な症状：",
                "　内容の意味が分からない悪夢を見る。",
                "・通院の経緯:",
                "　就活応援カウンセリングへの応募。",
                "・Es能力：",
                "　retrograde amnesia", 
                "",
                "・診療内容",
                "■11/5 (水) 16:30～17:00",
                "11/3、会社説明会の予約を入れる。",     
                "11/4、悪夢によって目覚めるが体調は悪化せず",
                "普段通りに大学に通い、ARAでゲームに興じる。" ,     
                "11/5、大学に行った後、診療室を訪れる。"
            };
            // Blocks start at 0, 6 and 16, with blanks at 5 and 15; 21 lines (0 to 20).
            str_kar_text[SUZ][1] = new string[] { 
                "■11/7 (金) 18:00～18:30", 
                "11/5、気分良く武狂闘源で連勝を重ねていると",     
                "楓と戦う事になる。" ,     
                "楓に才能を感じ、ARAでバイトさせる事にする。",     
                "11/7には会社説明会に行き、そこで麻由と会う。",     
                "",       
                "■11/10 (月) 17:30～18:10",    
                "11/7、麻由と再会して食事を共にする。" ,     
                "その後、ARAへ行くが、店は臨時閉店している。",     
                "11/8、バイト中、遊びに来た麻由達に武狂闘源を",     
                "薦め遊んでもらう。" ,     
                "夜に楓から診療室に呼ばれ、Es能力について知る。",     
                "11/9、武狂闘源の世界大会予選に参加し勝ち進む。",     
                "その後、ARAで祝勝会が開かれる。",     
                "11/10、公平が訪れ自身がEs能力者だと知らされる。",     
                "",     
                "■11/11 (火) 16:30～16:45",     
                "チャットで精神科医の問診を受け",     
                "Es能力者であることが確定的だと言われる。" ,     
                "効果が期待できると説明された催眠治療を",     
                "11/13に実施することになる。"       
            };
            // The blank source line before the first string adds no element, so the ■ heading is
            // index 0. Blocks start at 0, 6 and 12, with blanks at 5 and 11; 19 lines (0 to 18).
            str_kar_text[SUZ][2] = new string[] { 
                
                "■11/13 (木) 9:00～18:00" ,        
                "11/13、最悪なコンディションのなか" ,  
                "市外の病院で催眠療法を受ける。",    
                "失くした過去に対面し悪夢の内容が理解できる。",    
                "思い出したまま新都市へ戻りEs能力が解除される。" ,     
                "",           
                "■11/14 (金) 15:00～15:30",        
                "11/13、市外の病院から帰宅後、体調が悪化。" ,     
                "暗闇と静寂に恐怖して眠れない。",    
                "11/14、学校を休み、自宅で療養する。" ,   
                "診療では症状を軽減する治療を受ける。",    
                "",     
                "■11/17 (月) 11:00～11:30",     
                "11/15、セントラルタワーを訪れると" ,    
                "3年前と酷似した状況でテロが発生し拘束される。",    
                "テロリストの説得を試みるも失敗し状況の打開を" ,   
                "模索していると浸入してきた楓と茜に会う。" ,   
                "作戦を立て、拡張固有機能を用いてテロリストを" ,   
                "制圧し事件を解決へと導く。"  
            };
            // The table has a fixed 100 entries. The code below assigns indices 0 to 70, so
            // entries 71 to 99 keep a null ep and page slots that are all null.
            AddKarte = new UpdKarte[100];
            // Every entry, used or not, gets the same shape, so any character and page index that
            // is valid for str_kar_text is also valid here.
            for (int i = 0; i < AddKarte.Length; i++)
            {
                // The element is filled in place without being constructed first. The language
                // allows this only because UpdKarte array elements already exist as values; they
                // are not null references.
                AddKarte[i].add_cha_page_line = new int[Max][][];

                for (int j = 0; j < AddKarte[i].add_cha_page_line.Length; j++)
                {       
                    // This reads str_kar_text[j].Length, so the text table must be complete before
                    // this loop, or it fails with a null reference. The page slots stay null
                    // unless an entry below assigns them; a null slot means the entry reveals
                    // nothing on that page.
                    AddKarte[i].add_cha_page_line[j] = new int[str_kar_text[j].Length][];
                }
            }

            // cnt is set explicitly before each entry rather than incremented. Each value must be
            // used once and stay below 100; repeating a value would overwrite the earlier entry's
            // ep and any page slots the two share.
            int cnt = 0;
            AddKarte[cnt].ep = "ad4_EP01_KAE01_A";
            // The list covers every line of page 0 except 8, 9 and 10. That gives 17 indices: 0 to
            // 7, then 11 to 19. The ability heading and its value (8 and 9) are held back for a
            // later entry, and the empty line at 10 is never listed by any entry.
            AddKarte[cnt].add_cha_page_line[KAE][0] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16, 17, 18, 19 };

            cnt = 1;
            AddKarte[cnt].ep = "ad4_EP03_AKA01_A";          //チャプター一つのみ追加
            // Same hold-back pattern as the first entry. The list ends at 17 because this page 0
            // has only 18 lines.
            AddKarte[cnt].add_cha_page_line[AKA][0] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16, 17 };

            cnt = 2;
            AddKarte[cnt].ep = "ad4_EP04_MAY01_A";          //チャプター一つのみ追加
            // This page 0 has 17 lines, so the list ends at 16.
            AddKarte[cnt].add_cha_page_line[MAY][0] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16 };

            cnt = 3;
            AddKarte[cnt].ep = "ad4_EP05_SYU01_A";          //チャプター一つのみ追加
            AddKarte[cnt].add_cha_page_line[SYU][0] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16, 17 };

            cnt = 4;
            AddKarte[cnt].ep = "ad4_EP07_KAE02_A";
            AddKarte[cnt].add_cha_page_line[KAE][1]=new int[]{ 0,1,2,3,4,5,6,7};


            cnt = 5;
            AddKarte[cnt].ep = "ad4_EP07_KAE02_B";
            AddKarte[cnt].add_cha_page_line[KAE][1] = new int[] { 0, 1, 2, 3, 4};

            cnt = 6;
            AddKarte[cnt].ep = "ad4_EP09_AKA02_A";
            AddKarte[cnt].add_cha_page_line[AKA][1] = new int[] { 0, 1, 2, 3, 4,5};

            cnt = 7;
            AddKarte[cnt].ep = "ad4_EP09_AKA02_B";
            // This variant's list is identical to the A variant's, so both keys reveal the same
            // lines.
            AddKarte[cnt].add_cha_page_line[AKA][1] = new int[] { 0, 1, 2, 3, 4, 5};

            cnt = 8;
            AddKarte[cnt].ep = "ad4_EP09_AKA02_C";
            // This variant keeps only the heading and the first two body lines of the block that
            // runs from 0 to 5.
            AddKarte[cnt].add_cha_page_line[AKA][1] = new int[] { 0, 1, 2 };

            cnt = 9;
            AddKarte[cnt].ep = "ad4_EP10_MAY02_A";          
            AddKarte[cnt].add_cha_page_line[MAY][1] = new int[] { 0, 1, 2, 3, 4, 5};

            cnt = 10;
            AddKarte[cnt].ep = "ad4_EP10_MAY02_B";
            // Lists need not be contiguous. This one skips 3 and 4 within block 0 to 5; each index
            // only has to exist on the page.
            AddKarte[cnt].add_cha_page_line[MAY][1] = new int[] { 0, 1, 2, 5 };

            cnt = 11;
            AddKarte[cnt].ep = "ad4_EP11_SUZ01_A";          //チャプター一つのみ追加
            AddKarte[cnt].add_cha_page_line[SUZ][0] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16 };

            cnt = 12;
            AddKarte[cnt].ep = "ad4_EP12_SYU02_A";          
            AddKarte[cnt].add_cha_page_line[SYU][1] = new int[] { 0, 1, 2, 3, 4, 5 };

            cnt = 13;
            AddKarte[cnt].ep = "ad4_EP12_SYU02_B";
            AddKarte[cnt].add_cha_page_line[SYU][1] = new int[] { 0, 1, 2, 3 };

            cnt = 14;
            AddKarte[cnt].ep = "ad4_EP13_KAE03_A";          
            // This list reveals the second block of KAE page 1, the heading at 9 through 16. The
            // separating blanks at 8 and 17 stay out.
            AddKarte[cnt].add_cha_page_line[KAE][1] = new int[] { 9, 10, 11, 12, 13, 14, 15, 16 };

            cnt = 15;
            AddKarte[cnt].ep = "ad4_EP14_ASA03_A";          
            // This page 0 has a 21-line layout, so the body reveal runs to 20, while 8 to 10 are
            // still left out.
            AddKarte[cnt].add_cha_page_line[ASA][0] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16,17,18,19,20 };

            cnt = 16;
            AddKarte[cnt].ep = "ad4_EP14_ASA03_B";          
            // This list is identical to the A variant's.
            AddKarte[cnt].add_cha_page_line[ASA][0] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 11, 12, 13, 14, 15, 16, 17, 18,19,20 };

            cnt = 17;
            AddKarte[cnt].ep = "ad4_EP15_AKA03_A";          
            AddKarte[cnt].add_cha_page_line[AKA][1] = new int[] { 7, 8, 9, 10, 11, 12, 13 };

            cnt = 18;
            AddKarte[cnt].ep = "ad4_EP15_AKA03_B";          
            // Block 7 to 13 with 11 and 12 dropped: 5 of its 7 lines.
            AddKarte[cnt].add_cha_page_line[AKA][1] = new int[] { 7, 8, 9, 10, 13 };
            
            cnt = 19;
            AddKarte[cnt].ep = "ad4_EP16_SUZ02_A";          
            AddKarte[cnt].add_cha_page_line[SUZ][1] = new int[] { 0, 1, 2, 3, 4 };

            cnt = 20;
            AddKarte[cnt].ep = "ad4_EP17_MAY03_A";          
            AddKarte[cnt].add_cha_page_line[MAY][1] = new int[] { 7, 8, 9, 10, 11, 12 };

            cnt = 21;
            AddKarte[cnt].ep = "ad4_EP17_MAY03_B";          
            // This list drops index 10 from the block 7 to 12 that the A variant reveals in full.
            AddKarte[cnt].add_cha_page_line[MAY][1] = new int[] { 7, 8, 9, 11, 12 };

            cnt = 22;
            AddKarte[cnt].ep = "ad4_EP18_AKA04_A";          
            // One entry can fill several pages. Here page 0 receives 8 and 9, the ability lines
            // held back by the earlier AKA entry, and page 1 receives its third block, 15 to 21.
            // The same pairing of 8 and 9 with a later block appears for the other characters.
            AddKarte[cnt].add_cha_page_line[AKA][0] = new int[] { 8, 9 };
            AddKarte[cnt].add_cha_page_line[AKA][1] = new int[] { 15, 16, 17, 18, 19, 20, 21 };


            cnt = 23;
            AddKarte[cnt].ep = "ad4_EP19_SYU03_A";          
            AddKarte[cnt].add_cha_page_line[SYU][0] = new int[] { 8, 9 };
            // Block two of SYU page 1, the heading at 7 with body 8 to 13.
            AddKarte[cnt].add_cha_page_line[SYU][1] = new int[] { 7, 8, 9, 10, 11, 12, 13 };

            cnt = 24;
            AddKarte[cnt].ep = "ad4_EP20_KAE04_A";          
            AddKarte[cnt].add_cha_page_line[KAE][0] = new int[] { 8, 9 };
            // Third block of KAE page 1, 18 to 23. Index 23 is the last line of that 24-line page.
            AddKarte[cnt].add_cha_page_line[KAE][1] = new int[] { 18, 19, 20, 21, 22, 23 };

            cnt = 25;
            AddKarte[cnt].ep = "ad4_EP22_MAY04_A";          
            AddKarte[cnt].add_cha_page_line[MAY][1] = new int[] { 14, 15, 16, 17, 18, 19 };

            cnt = 26;
            AddKarte[cnt].ep = "ad4_EP22_MAY04_B";          
            AddKarte[cnt].add_cha_page_line[MAY][1] = new int[] { 14, 15, 16, 17, 18, 19 };

            cnt = 27;
            AddKarte[cnt].ep = "ad4_EP22_MAY04_C";          
            // The A and B variants stop at 19. This variant also reveals 20, the last line of the
            // page.
            AddKarte[cnt].add_cha_page_line[MAY][1] = new int[] { 14, 15, 16, 17, 18, 19, 20 };

            cnt = 28;
            AddKarte[cnt].ep = "ad4_EP24_ASA04_A";
            AddKarte[cnt].add_cha_page_line[ASA][1] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };
            
            cnt = 29;
            AddKarte[cnt].ep = "ad4_EP25_SUZ03_A";          
            // Block 6 to 14 in full, nine lines.
            AddKarte[cnt].add_cha_page_line[SUZ][1] = new int[] { 6, 7, 8, 9, 10,11,12, 13, 14 };

            cnt = 30;
            AddKarte[cnt].ep = "ad4_EP25_SUZ03_B";          
            // This list omits 13 and keeps 14.
            AddKarte[cnt].add_cha_page_line[SUZ][1] = new int[] { 6, 7, 8, 9, 10, 11, 12, 14 };


            cnt = 31;
            AddKarte[cnt].ep = "ad4_EP26_KAE05_A";          
            AddKarte[cnt].add_cha_page_line[KAE][2] = new int[] { 0, 1, 2, 3, 4, 5};

            cnt = 32;
            AddKarte[cnt].ep = "ad4_EP26_KAE05_B";          
            // This list omits 4 from block 0 to 5.
            AddKarte[cnt].add_cha_page_line[KAE][2] = new int[] { 0, 1, 2, 3, 5};

            cnt = 33;
            AddKarte[cnt].ep = "ad4_EP27_SUZ04_A";          
            AddKarte[cnt].add_cha_page_line[SUZ][0] = new int[] { 8, 9 };
            AddKarte[cnt].add_cha_page_line[SUZ][1] = new int[] { 16, 17, 18, 19, 20 };

            cnt = 34;
            AddKarte[cnt].ep = "ad4_EP28_AKA05_A";          
            AddKarte[cnt].add_cha_page_line[AKA][2] = new int[] { 0, 1, 2, 3, 4, 5, 6 };

            cnt = 35;
            AddKarte[cnt].ep = "ad4_EP28_AKA05_B";          
            // This list omits 3 from block 0 to 6.
            AddKarte[cnt].add_cha_page_line[AKA][2] = new int[] { 0, 1, 2, 4, 5, 6 };


            cnt = 36;
            AddKarte[cnt].ep = "ad4_EP29_ASA05_A";          
            // Block 9 to 14 with 11 and 12 left out.
            AddKarte[cnt].add_cha_page_line[ASA][1] = new int[] {9, 10, 13, 14};

            cnt = 37;
            AddKarte[cnt].ep = "ad4_EP29_ASA05_B";          
            AddKarte[cnt].add_cha_page_line[ASA][1] = new int[] { 9, 10, 11, 12, 13, 14};

            cnt = 38;
            AddKarte[cnt].ep = "ad4_EP29_ASA05_C";          
            // This list omits only 12, between the A variant's list and the B variant's full
            // block.
            AddKarte[cnt].add_cha_page_line[ASA][1] = new int[] { 9, 10, 11, 13, 14};



            cnt = 39;
            AddKarte[cnt].ep = "ad4_EP30_MAY05_A";          
            // This list omits 3; the B variant below lists the full block 0 to 6.
            AddKarte[cnt].add_cha_page_line[MAY][2] = new int[] { 0, 1, 2, 4, 5, 6};

            cnt = 40;
            AddKarte[cnt].ep = "ad4_EP30_MAY05_B";
            AddKarte[cnt].add_cha_page_line[MAY][2] = new int[] { 0, 1, 2, 3, 4, 5,6 };

            cnt = 41;
            AddKarte[cnt].ep = "ad4_EP30_MAY05_C";
            // This list omits both 2 and 3.
            AddKarte[cnt].add_cha_page_line[MAY][2] = new int[] { 0, 1, 4, 5, 6};



            cnt = 42;
            AddKarte[cnt].ep = "ad4_EP31_SYU04_A";
            // Block 15 to 20 without 18 and 19. The B variant lists all six lines, and the C
            // variant drops only 19.
            AddKarte[cnt].add_cha_page_line[SYU][1] = new int[] { 15, 16, 17, 20};

            cnt = 43;
            AddKarte[cnt].ep = "ad4_EP31_SYU04_B";          
            AddKarte[cnt].add_cha_page_line[SYU][1] = new int[] { 15, 16, 17, 18, 19, 20 };

            cnt = 44;
            AddKarte[cnt].ep = "ad4_EP31_SYU04_C";          
            AddKarte[cnt].add_cha_page_line[SYU][1] = new int[] { 15, 16, 17, 18, 20 };



            cnt = 45;
            AddKarte[cnt].ep = "ad4_EP32_KAE06_A";          
            AddKarte[cnt].add_cha_page_line[KAE][2] = new int[] { 7, 8, 9, 10, 11,12 };

            cnt = 46;
            AddKarte[cnt].ep = "ad4_EP32_KAE06_B";          
            // This list omits 10 from block 7 to 12.
            AddKarte[cnt].add_cha_page_line[KAE][2] = new int[] { 7, 8, 9, 11,12 };

            cnt = 47;
            AddKarte[cnt].ep = "ad4_EP33_MAY06_A";          
            AddKarte[cnt].add_cha_page_line[MAY][2] = new int[] { 8, 9, 10, 11, 12,13,14,15};

            cnt = 48;
            AddKarte[cnt].ep = "ad4_EP34_ASA06_A";          
            // Third block of ASA page 1, 16 to 22. Index 22 is the page's last line.
            AddKarte[cnt].add_cha_page_line[ASA][1] = new int[] { 16, 17, 18, 19, 20, 21, 22 };

            cnt = 49;
            AddKarte[cnt].ep = "ad4_EP35_KAE07_A";
            AddKarte[cnt].add_cha_page_line[KAE][2] = new int[] { 14, 15, 16, 17, 18};

            cnt = 50;
            AddKarte[cnt].ep = "ad4_EP35_KAE07_B";          
            // Only the heading at 14 and the first body line at 15 of block 14 to 18.
            AddKarte[cnt].add_cha_page_line[KAE][2] = new int[] { 14, 15 };



            cnt = 51;
            AddKarte[cnt].ep = "ad4_EP36_SUZ05_A";          
            AddKarte[cnt].add_cha_page_line[SUZ][2] = new int[] { 0, 1, 2, 3, 4 };

            cnt = 52;
            AddKarte[cnt].ep = "ad4_EP36_SUZ05_B";          
            // Only the heading and the first two body lines of block 0 to 4.
            AddKarte[cnt].add_cha_page_line[SUZ][2] = new int[] { 0, 1, 2 };



            cnt = 53;
            AddKarte[cnt].ep = "ad4_EP37_SUZ06_A";          
            AddKarte[cnt].add_cha_page_line[SUZ][2] = new int[] { 6, 7, 8, 9,10 };


            cnt = 54;
            AddKarte[cnt].ep = "ad4_EP38_AKA06_A";
            AddKarte[cnt].add_cha_page_line[AKA][2] = new int[] { 8, 9, 10, 11, 12, 13,14,15 };

            cnt = 55;
            AddKarte[cnt].ep = "ad4_EP38_AKA06_B";          
            AddKarte[cnt].add_cha_page_line[AKA][2] = new int[] { 8, 9, 10, 13, 14,15 };


            cnt = 56;
            AddKarte[cnt].ep = "ad4_EP39_ASA07_A";          
            AddKarte[cnt].add_cha_page_line[ASA][0] = new int[] { 8, 9 };
            // This entry reveals ASA's held-back ability lines on page 0 and, in the same entry,
            // the first block of page 2, 0 to 6.
            AddKarte[cnt].add_cha_page_line[ASA][2] = new int[] { 0, 1, 2, 3, 4, 5, 6 };

            cnt = 57;
            AddKarte[cnt].ep = "ad4_EP39_ASA07_B";          
            // This list omits 3 and 4.
            AddKarte[cnt].add_cha_page_line[ASA][2] = new int[] { 0, 1, 2, 5, 6 };


            cnt = 58;
            AddKarte[cnt].ep = "ad4_EP40_SYU05_A";          
            AddKarte[cnt].add_cha_page_line[SYU][2] = new int[] { 0, 1, 2, 3 };

            cnt = 59;
            AddKarte[cnt].ep = "ad4_EP41_KAE08_A";          
            AddKarte[cnt].add_cha_page_line[KAE][3] = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };

            cnt = 60;
            AddKarte[cnt].ep = "ad4_EP41_KAE08_B";          
            // Block 0 to 7 without 2 and 5.
            AddKarte[cnt].add_cha_page_line[KAE][3] = new int[] { 0, 1,3,4,6,7 };

            cnt = 61;
            AddKarte[cnt].ep = "ad4_EP42_KOU04_A";
            AddKarte[cnt].add_cha_page_line[MAY][0] = new int[] { 8, 9 };

            cnt = 62;
            AddKarte[cnt].ep = "ad4_EP43_ASA08_A";          
            AddKarte[cnt].add_cha_page_line[ASA][2] = new int[] { 8, 9, 10, 11, 12, 13, 14 };

            cnt = 63;
            AddKarte[cnt].ep = "ad4_EP44_MAY07_A";          
            // Last block of MAY page 2, 17 to 24. Index 24 is the final line of that 25-line page.
            AddKarte[cnt].add_cha_page_line[MAY][2] = new int[] { 17, 18, 19, 20, 21, 22, 23, 24 };


            
            cnt = 64;
            AddKarte[cnt].ep = "ad4_EP45_KAE09_A";          
            AddKarte[cnt].add_cha_page_line[KAE][3] = new int[] { 9, 10, 11, 12, 13, 14, 15 };

            cnt = 65;
            AddKarte[cnt].ep = "ad4_EP45_KAE09_B";          
            // This list stops at 13, leaving 14 and 15 of block 9 to 15 hidden.
            AddKarte[cnt].add_cha_page_line[KAE][3] = new int[] { 9, 10, 11, 12, 13 };


            cnt = 66;
            AddKarte[cnt].ep = "ad4_EP46_SYU06_A";          
            AddKarte[cnt].add_cha_page_line[SYU][2] = new int[] { 5, 6, 7, 8, 9, 10 };

            cnt = 67;
            AddKarte[cnt].ep = "ad4_EP47_SUZ07_A";          
            // Third block of SUZ page 2, 12 to 18, which reaches the last line of the page.
            AddKarte[cnt].add_cha_page_line[SUZ][2] = new int[] { 12, 13, 14, 15, 16, 17, 18 };

            cnt = 68;
            AddKarte[cnt].ep = "ad4_EP48_AKA07_A";          
            AddKarte[cnt].add_cha_page_line[AKA][2] = new int[] { 17, 18, 19, 20, 21, 22, 23, 24 };

            cnt = 69;
            AddKarte[cnt].ep = "ad4_EP48_AKA07_B";          
            // Three variants share this prefix and differ only in how far into block 17 to 24 they
            // reach. The A variant goes to 24, this one stops at 19, and the C variant below stops
            // at 22.
            AddKarte[cnt].add_cha_page_line[AKA][2] = new int[] { 17,18,19};

            cnt = 70;
            AddKarte[cnt].ep = "ad4_EP48_AKA07_C";          
            // This is the highest cnt assigned, 70, which leaves the rest of the 100 entries
            // unassigned.
            AddKarte[cnt].add_cha_page_line[AKA][2] = new int[] { 17, 18, 19, 20, 21, 22 };
        }
    }
}
