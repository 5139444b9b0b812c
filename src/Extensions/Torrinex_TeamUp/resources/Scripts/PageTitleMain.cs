/*
 * Page subclass with no members of its own; all behavior comes from Page.
 */
using UnityEngine;

public class PageTitleMain : Page
{
}
