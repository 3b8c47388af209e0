using System;
using IO = System.IO;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Threading;


namespace FineReader.Setup.UI
{
    /// <summary>
    /// Cycles through a list of slides on a DispatcherTimer, showing each slide's image, caption
    /// and text in whichever of the three controls are set. The timer ticks on the dispatcher
    /// thread, so updating the controls there is allowed. Start, Stop and IsStarted control the
    /// timer, and FirstSlide and SwitchSlide jump directly to a slide. NextSlide and each tick
    /// advance by one, wrapping back to the first slide.
    /// </summary>
    class SlidesSwitcher
    {
        private List<Slide> slides;

        public Image ImageControl { get; set; }
        public TextBlock CaptionControl { get; set; }
        public TextBlock TextControl { get; set; }
        public int TimerIntervalSec
        {
            // Whole seconds only: an interval of 2.5 s reads as 2.
            get { return (int)timer.Interval.TotalSeconds; }
            set { timer.Interval = TimeSpan.FromSeconds(value); }
        }

        public bool IsStarted
        {
            get { return timer.IsEnabled; }
            set
            {
                if (timer.IsEnabled == value)
                {
                    return;
                }

                if (value)
                {
                    Start();
                }
                else
                {
                    Stop();
                }
            }
        }


        private DispatcherTimer timer = new DispatcherTimer();
        /// <summary>
        /// -1 before any slide is shown, so the first NextSlide or tick shows slide 0.
        /// </summary>
        private int currentSlide = -1;

        public SlidesSwitcher(List<Slide> _slides)
        {
            slides = _slides;

            timer.Tick += Timer_Tick;
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        public void FirstSlide()
        {
            SwitchSlide(0);
        }

        public void NextSlide()
        {
            SwitchSlide(getNextSlideNumber());
        }

        public void SwitchSlide(int num)
        {
            // The timer is restarted after a manual switch, so the next automatic switch waits a
            // full interval instead of firing early.
            var timerStarted = timer.IsEnabled;
            if (timerStarted)
            {
                timer.Stop();
            }

            switchSlide(num);

            if (timerStarted)
            {
                timer.Start();
            }
        }

        private void switchSlide(int num)
        {
            // num must be a valid index; otherwise the List indexer throws
            // ArgumentOutOfRangeException, including when the list is empty.
            Slide slide = slides[num];

            if (ImageControl != null)
            {
                if (String.IsNullOrEmpty(slide.ImageUri))
                {
                    ImageControl.Source = null;
                }
                else
                {
                    ImageControl.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(slide.ImageUri, UriKind.Relative));
                }
            }

            if (CaptionControl != null)
            {
                // An empty key clears the text; a key missing from the resources makes GetString
                // return null.
                if (String.IsNullOrEmpty(slide.CaptionResource))
                    CaptionControl.Text = "";
                else
                    CaptionControl.Text = Resource.ResourceManager.GetString(slide.CaptionResource);
            }

            if (TextControl != null)
            {
                if (String.IsNullOrEmpty(slide.TextResource))
                    TextControl.Text = "";
                else
                    TextControl.Text = Resource.ResourceManager.GetString(slide.TextResource);
            }

            currentSlide = num;
        }

        private int getNextSlideNumber()
        {
            var next = currentSlide + 1;
            // Wraps around: with 2 slides and currentSlide 1, next is 2, which is not below Count,
            // so it becomes 0.
            if (next >= slides.Count)
            {
                next = 0;
            }
            return next;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            switchSlide(getNextSlideNumber());
        }
    }
}
