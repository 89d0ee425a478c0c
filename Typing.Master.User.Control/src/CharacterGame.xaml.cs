/*
 * Runs a falling-balloon typing game. The start button creates two dispatcher timers: one adds a
 * balloon with a random letter above the canvas, and the other moves every balloon down 2 pixels
 * per tick. Each balloon is held both in GameCanvas and in _balloons, so every removal updates
 * both. A key press removes the first balloon whose letter matches and counts a hit; a balloon
 * that falls past the canvas bottom counts a miss, and the tenth miss stops both timers and ends
 * the game. The sliders set the timer intervals, which are read only when a game starts, and the
 * sliders are disabled while it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    public partial class CharacterGame : UserControl
    {
        /// <summary>
        /// Live balloons in the order they were added; this always mirrors the balloon canvases
        /// inside GameCanvas.
        /// </summary>
        private List<Canvas> _balloons = new List<Canvas>();
        private Random _random = new Random();
        private DispatcherTimer _gameTimer;
        private DispatcherTimer _addBalloonTimer;
        /// <summary>
        /// The two speed fields hold slider-derived multipliers: the move timer ticks every
        /// ballonMoveSpeed * 2 ms and the add timer every ballonAddSpeed * 200 ms.
        /// </summary>
        private int _missedCount = 0, _typedCount = 0, ballonAddSpeed = 0, ballonMoveSpeed = 0;
        public event EventHandler ExitClicked;
        public CharacterGame()
        {
            InitializeComponent();
            KeyDown += CharacterGame_KeyDown;
            // Leaving the page by any way stops the game, so no balloon falls unseen.
            Unloaded += (sender, e) => Exit();
        }       

        private void AddNewBalloon(object sender, EventArgs e)
        {
            Random random = new Random();
            // The letter is picked uniformly from the characters chosen for the game.
            char letter = LessonList.SelectedGameChar[random.Next(LessonList.SelectedGameChar.Count())];

            // The child order below matters: ellipse, knot, string, then text, so the letter's
            // TextBlock is always Children[3], which the key handler relies on.
            Canvas balloon = new Canvas();
            balloon.Height = 130;

            Ellipse ellipse = new Ellipse
            {
                Fill = new SolidColorBrush(Color.FromArgb(255, (byte)_random.Next(60, 256), (byte)_random.Next(60, 256), (byte)_random.Next(60, 256))),
                Width = 50,
                Height = 70
            };

            balloon.Children.Add(ellipse);

            // Create the small circle below the ellipse
            Ellipse smallCircle = new Ellipse
            {
                Fill = Brushes.Black,
                Width = 15,
                Height = 6
            };

            Canvas.SetTop(smallCircle, 70);
            Canvas.SetLeft(smallCircle, 18);
            balloon.Children.Add(smallCircle);


            // Create a path for the string
            Path stringPath = new Path
            {
                Stroke = Brushes.Black,
                Height = 28,
                StrokeThickness = 1.5,
                Stretch = Stretch.Fill,
                Data = Geometry.Parse("M 37.5,127.5 C 26.25,150 48.75,150 37.5,187.5")
            };

            Canvas.SetTop(stringPath, 73);
            Canvas.SetLeft(stringPath, 22.5);

            balloon.Children.Add(stringPath);

            // Create the text block inside the ellipse
            TextBlock textBlock = new TextBlock
            {
                Text = letter.ToString(),
                FontSize = 22,
                Background = Brushes.Transparent,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            Canvas.SetTop(textBlock, 20);
            Canvas.SetLeft(textBlock, 17.25);
            balloon.Children.Add(textBlock);


            // GameCanvas.Width is set when the play area loads, and subtracting 75 keeps the 50 px
            // wide balloon inside the canvas; for a 600 px canvas, left is in [0, 525).
            double left = _random.Next(0, (int)(GameCanvas.Width - 75));
            // Starting at -150 places the whole 130 px balloon above the visible area, so it
            // drifts in from the top.
            Canvas.SetTop(balloon, -150);
            Canvas.SetLeft(balloon, left);

            GameCanvas.Children.Add(balloon);
            _balloons.Add(balloon);
        }

        private void MoveBalloonsDown(object sender, EventArgs e)
        {
            // The loop runs backwards so RemoveAt(i) does not shift any balloon that is still
            // unvisited.
            for (int i = _balloons.Count - 1; i >= 0; i--)
            {
                Canvas balloon = _balloons[i];
                double top = Canvas.GetTop(balloon) + 2;
                Canvas.SetTop(balloon, top);

                // A balloon counts as missed only once its top edge is below the canvas, so it has
                // fully left view.
                if (top > GameCanvas.ActualHeight)
                {
                    GameCanvas.Children.Remove(balloon);
                    _balloons.RemoveAt(i);
                    _missedCount++;
                    MissedCountLabel.Content = GlobalCons.MISSED + $" : {_missedCount}";
                    if (_missedCount >= 10)
                    {
                        // Both timers are stopped before the modal box is shown, so no further
                        // balloon is added or moved while it waits.
                        Exit();
                        if (MessageBox.Show(GlobalCons.GAME_OVER_MSG, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Information) == MessageBoxResult.OK)
                        {
                            // After OK, the controls are re-enabled and the board is reset, so
                            // another game can be started.
                            btnStartButton.IsEnabled = true;
                            slBallonAddSpeed.IsEnabled = true;
                            slSpeed.IsEnabled = true;
                            _missedCount = 0;
                            MissedCountLabel.Content = GlobalCons.MISSED + $" : {_missedCount}";
                            GameCanvas.Children.Clear();
                        }
                        // The game is over: no balloon is left to score, move or be missed.
                        _balloons.Clear();
                        return;
                    }
                }
            }
        }

        private void CharacterGame_KeyDown(object sender, KeyEventArgs e)
        {
            var pressed = CommonMethod.GetKeyNameAndValue(e, FormalCons.NextCharValue, false);
            // Balloons are scanned in the order they were added, so when two balloons show the
            // same letter, the one that has fallen longest is popped.
            for (int i = 0; i < _balloons.Count; i++)
            {
                Canvas balloon = _balloons[i];
                TextBlock textBlock = (TextBlock)balloon.Children[3];
                if (textBlock.Text == pressed.Value)
                {
                    _typedCount += 1;
                    TotalCountLabel.Content = GlobalCons.TYPED_CHARACTERS + $" : {_typedCount}";
                    GameCanvas.Children.Remove(balloon);
                    _balloons.RemoveAt(i);
                    // Only one balloon is removed per key press.
                    break;
                }
            }
        }        

        private void gbPlayArea_Loaded(object sender, RoutedEventArgs e)
        {
            // Initialize the canvas size based on the GroupBox
            GameCanvas.Width = gbPlayArea.RenderSize.Width;
            GameCanvas.Height = gbPlayArea.RenderSize.Height;
            // Inverts the slider: with Maximum 10, a value of 10 gives 1 (fastest) and a value of
            // 1 gives 10.
            ballonMoveSpeed = (int)slSpeed.Maximum - ((int)slSpeed.Value - 1);
            // At load this uses Maximum - (Value - 1), while slBallonAddSpeed_ValueChanged uses
            // Maximum - Value; with Maximum 10 and Value 5 these give 6 and 5.
            ballonAddSpeed = (int)slBallonAddSpeed.Maximum - ((int)slBallonAddSpeed.Value - 1);
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            tbSliderValue.Text = ((int)slider.Value).ToString();
            // Same inversion as at load; e.g. Maximum 10, Value 7 gives 4, so the move timer ticks
            // every 8 ms.
            int speed = (int)(slider.Maximum - ((int)slider.Value - 1));
            // Clamped to at least 1 so the timer interval never becomes zero.
            if (speed == 0)
                speed = 1;
            // This is written to the move speed whichever slider raised the event.
            ballonMoveSpeed = speed;
        }

        private void RoundButton_Click(object sender, RoutedEventArgs e)
        {
            BeginButtonPressAnimation((Button)sender);
            // A new game starts only when no move timer is running; a click during play only
            // refocuses the canvas.
            if (_gameTimer == null || !_gameTimer.IsEnabled)
            {
                // Fresh timers are built on each start, so the interval reflects the slider value
                // at that moment; e.g. a move speed of 10 gives a 20 ms tick, which is 100 px per
                // second.
                _gameTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(ballonMoveSpeed * 2)
                };
                _gameTimer.Tick += MoveBalloonsDown;
                _gameTimer.Start();

                _addBalloonTimer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(ballonAddSpeed * 200)
                };
                _addBalloonTimer.Tick += AddNewBalloon;
                _addBalloonTimer.Start();

                //restart button
                _missedCount = 0;
                MissedCountLabel.Content = GlobalCons.MISSED + $" : {_missedCount}";
                // Leftover balloons from the last game are cleared from both the canvas and the
                // list.
                GameCanvas.Children.Clear();
                _balloons.Clear();
                btnStartButton.IsEnabled = false;
                _typedCount = 0;
                TotalCountLabel.Content = GlobalCons.TYPED_CHARACTERS + $" : {_typedCount}";
                slBallonAddSpeed.IsEnabled = false;
                slSpeed.IsEnabled = false;
            }
            // Focus goes to the canvas so key presses reach this control's KeyDown handler.
            GameCanvas.Focus();
        }

        private void RoundButton_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            BeginButtonPressAnimation((Button)sender);
        }

        private void BeginButtonPressAnimation(Button button)
        {
            var storyboard = (Storyboard)FindResource("ButtonPressAnimation");
            storyboard.Begin(button);
        }

        private void slBallonAddSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = (Slider)sender;
            tbBallonAddValue.Text = ((int)slider.Value).ToString();
            // No -1 here: with Maximum 10, a value of 7 gives 3, which means a new balloon every
            // 600 ms.
            int BallonAdd = (int)slider.Maximum - (int)slider.Value;
            // A slider at its maximum gives 0, which is raised to 1, so the fastest interval is
            // 200 ms.
            if (BallonAdd == 0)
                BallonAdd = 1;
            ballonAddSpeed = BallonAdd;
        }

        private void btnRestart_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            BeginButtonPressAnimation((Button)sender);
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            BeginButtonPressAnimation((Button)sender);
            Exit();
            // Invoke is called directly, so a handler must be attached before the exit button is
            // clicked.
            ExitClicked.Invoke(this, EventArgs.Empty);
        }

        private void Exit()
        {
            // Both timers are created together in RoundButton_Click, so checking one guards both.
            if (_gameTimer != null)
            {
                _gameTimer.Stop();
                _addBalloonTimer.Stop();
            }
        }
    }
}
