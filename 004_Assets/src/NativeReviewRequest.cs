/*
 * Holds a static RequestReview call that takes no arguments.
 */
using UnityEngine;

public class NativeReviewRequest
{
    public static void RequestReview()
    {
    }
}
