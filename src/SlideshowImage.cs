/*
 * A WPF Image that cycles through a list of frames on a dispatcher timer and shows a default
 * source when idle. Start lets the timer run; each tick shows the current frame and advances a
 * shared index, wrapping to 0. Stop halts the timer, rewinds the index and restores the default
 * source.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

using MorphUtil = Morph.CSContracts.Util;

internal class SlideshowImage : Image
{
    ImageSource _defaultSource;

    int index;

    readonly DispatcherTimer _timer;

    List<ImageSource> _frames = new List<ImageSource>();

    public SlideshowImage()
    {
        _timer = TimerFactory.CreateTimer(100, false, TimerTick);
    }

    public List<ImageSource> GetFrames()
    {
        return _frames;
    }

    public void SetFrames(List<ImageSource> value)
    {
        _frames = value;
    }

    void TimerTick(object sender, EventArgs e)
    {
        // With a null or empty frame list, the tick leaves Source unchanged.
        if (!MorphUtil.CollectionUtil.IsListNullOrEmpty(GetFrames()))
        {
            Source = GetFrames()[index];
            if (++index >= GetFrames().Count)
            {
                index = 0;
            }
        }
    }

    public void Start()
    {
        _timer.Start();
    }

    public void Stop()
    {
        _timer.Stop();
        // Resetting here makes the next Start begin again from the first frame.
        index = 0;
        Source = GetDefaultSource();
    }

    public ImageSource GetDefaultSource()
    {
        return _defaultSource;
    }

    public void SetDefaultSource(ImageSource value)
    {
        _defaultSource = value;
        // While the timer runs, the new default only takes effect at the next Stop.
        if (!_timer.IsEnabled)
        {
            Source = _defaultSource;
        }
    }
}
