using System;




using Microsoft.Xna.Framework.Audio;

using Microsoft.Xna.Framework.Media;

using Microsoft.Xna.Framework;

namespace Sound
{
    //звуки, которые зашиты в клиенте

    public class Sound
    {
        private AudioEngine engine; //аудиодвижок

        private SoundBank soundBank;//банк звуков

        private WaveBank waveBank;//банк волн. Тоесть собранный файл банка

        private Cue gameCue;//обозначение фоновой музыки для режима игры

        private Cue menuCue;//обозначение фоновой музыки для менюшки

        private int seed;//для рандома воспроизведения определенных звуков. потому что у нас в банке звуков будет одно название звука добавлено два или три раза. это для вариантов типа хит1 хит2 хит3

        private Random randObj;//генератор случайных чисел, из него выбираем вариант звука

        private bool gameMode;//режим игры, если флагочек тру - мы типо в игре и врубает в игре музончик
        public Sound()
        {
            // Millisecond is only 0 to 999, so the seed takes at most a thousand values.
            seed = DateTime.Now.Millisecond;//для надежности вписываем сееду мистера думаю что милисекунды достаточно

            randObj = new Random(seed);//закидываем сиду. вроде должно срабатывать
        }

        public void Initialize()
        {
            // The engine is created first because both banks are built from it. Initialize must
            // run before any cue is played.
            engine = new AudioEngine("Content\\sound.xgs");//ука-ем файлик с настройками аудиодвижка

            soundBank = new SoundBank(engine, @"Content\Sound Bank.xsb");//файлик банка со звуками. типо наш сборник атоф

            waveBank = new WaveBank(engine, "Content\\Wave Bank.xwb");//файлик с волновыми данными звуков

            //ну типо все это инитиализация. мы все загрузили. типо рабочие файлы все
        }

        public void Update(GameTime gameTime) //метод для апдейта и прорабатывания всех событий
        {
            // This should be called every frame so the audio engine keeps processing its cues.
            engine.Update();//относящихся к звуку
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so max + 1 makes the range inclusive: playIndex(1,
        /// 3) returns 1, 2 or 3.
        /// </summary>
        private int playIndex(int min, int max)//ф-ия для рандома
        {
            return randObj.Next(min, max + 1);//возвращает определенное число в промежутке min max. Для того, чтобы поиграть несколькими вариациями звуков, когда будет срабатывать одинаковый код
        }

        public void NearAttack()//удар
        {
            int value = playIndex(1, 11);//определяет какой именно звук мы возьмем
            // Cue names are zero-padded to two digits: 1 to 9 give "Hit01" to "Hit09", and 10 and
            // 11 give "Hit10" and "Hit11".
            if (value < 10)
            {

                soundBank.PlayCue("Hit0" + value);
            }
            else
                soundBank.PlayCue("Hit" + value);
        }

        public void DistanceAttack()//дальний удар
        {
            int value = playIndex(1, 3);//определяет какой именно звук мы возьмем
            if (value < 10)
            {

                soundBank.PlayCue("Fire0" + value);
            }
            else
                soundBank.PlayCue("Fire" + value);
        }

        public void Die()//смерть
        {
            int value = playIndex(1, 2);//определяет какой именно звук мы возьмем
            if (value < 10)
            {
                soundBank.PlayCue("Die0" + value);
            }
            else
                soundBank.PlayCue("Die" + value);
            // The shared explosion cue plays on top of the chosen death variant.
            soundBank.PlayCue("DieExplosion");
        }

        public void Destruction()//разрушение построек
        {
            int value = playIndex(1, 3);//определяет какой именно звук мы возьмем
            if (value < 10)
            {
                soundBank.PlayCue("Boom0" + value);
            }
            else
                soundBank.PlayCue("Boom" + value);
            // The same explosion cue used by Die is layered over the destruction variant.
            soundBank.PlayCue("DieExplosion");

        }

        public void AddBuilding()//добавление построек
        {
            int value = playIndex(1, 2);//определяет какой именно звук мы возьмем
            if (value < 10)
            {
                soundBank.PlayCue("AddBuilding0" + value);
            }
            else
                soundBank.PlayCue("AddBuilding" + value);
        }

        public void AddUnit()//добавление юнитов
        {
            soundBank.PlayCue("AddUnit01");
        }

        public void Select()//выбор юнита/здания
        {
            soundBank.PlayCue("Select");
        }

        public void PopUp()//вылетающие попапы
        {
            soundBank.PlayCue("PopUp");
        }

        public void SetGameMode(bool gameMode)//устанавливает режим нахождения. если не в игре - включает музон менюшки, если в игре. включает музон для игры. отключает музон для менюшки
        {
            // Music changes only on a transition, so repeating the current mode restarts nothing.
            // The field starts false, so the menu music must already be started with
            // BackgroundMenuPlay before the first switch into the game.
            if (!this.gameMode)//если не в игремод
            {
                if (gameMode == true)//и при этом флажок гемод тру. вхозим в игру
                {
                    // The old cue is stopped before the new one starts, so the two tracks never
                    // overlap.
                    BackgroundMenuStop();//вырубаем музон менюшки

                    BackgroundGamePlay();//врубаем игровую музончиу
                }//по сути выходим из менюшки

            }
            if (this.gameMode)//если в игре
            {
                if (gameMode == false)//и при этом гемод фолс то есть выходим из игры
                {
                    BackgroundGameStop();//выключ музон для игры

                    BackgroundMenuPlay();//врублеам музон для менюшки
                }

            }

            // The mode is stored after both checks, because they compare the old value against the
            // requested one.
            this.gameMode = gameMode;
        }

        public void BackgroundMenuPlay()//проигрывает фоновую музыку для менюшки
        {
            // GetCue hands out a fresh cue each time, and the field keeps only the latest one for
            // BackgroundMenuStop.
            menuCue = soundBank.GetCue("BackgroundMenu");//берем из банка

            menuCue.Play();//врубаем
        }
        public void BackgroundMenuStop()//отменяет фоновую муз для менюшки
        {
            // This needs BackgroundMenuPlay to have run first, since menuCue is only assigned
            // there.
            menuCue.Stop(AudioStopOptions.Immediate);
        }

        public void BackgroundGamePlay()//фоновая музыка для игры
        {
            gameCue = soundBank.GetCue("BackgroundGame");//из банка

            gameCue.Play();
        }

        public void BackgroundGameStop()//отключает музон для игры
        {
            // This needs BackgroundGamePlay to have run first, since gameCue is only assigned
            // there.
            gameCue.Stop(AudioStopOptions.Immediate);
        }
    }
}
