#!/bin/bash
# Stand-in for the docking station: Debian's openssh-server on 127.0.0.1 port 22, with a dock
# account (name and password from Settings.xml beside this script) whose commands in commands/ do the
# dock's certificate work with openssl. A second start reuses the running server. Needs root.
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
STATE=/var/lib/dock-stand-in
setting() { sed -n "s:.*<$1>\(.*\)</$1>.*:\1:p" "$HERE/Settings.xml"; }
ACCOUNT=$(setting DockUsername)
PASSWORD=$(setting DockPassword)

if [ -f "$STATE/sshd.pid" ] && kill -0 "$(cat "$STATE/sshd.pid")" 2>/dev/null; then
    echo "dock stand-in already running"
    exit 0
fi

id "$ACCOUNT" >/dev/null 2>&1 || useradd --create-home --shell /bin/bash "$ACCOUNT"
echo "$ACCOUNT:$PASSWORD" | chpasswd
HOME_DIR=$(getent passwd "$ACCOUNT" | cut -d: -f6)
install -d -o "$ACCOUNT" "$HOME_DIR/bin"
install -m 755 "$HERE"/commands/* "$HOME_DIR/bin/"
# sshd runs commands through bash, which reads ~/.bashrc: the dock's commands come first on PATH.
echo 'export PATH="$HOME/bin:$PATH"' > "$HOME_DIR/.bashrc"
chown "$ACCOUNT" "$HOME_DIR/.bashrc"

mkdir -p "$STATE" /run/sshd
[ -f "$STATE/ssh_host_ed25519_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$STATE/ssh_host_ed25519_key"
[ -f "$STATE/ssh_host_rsa_key" ] || ssh-keygen -q -t rsa -b 3072 -N '' -f "$STATE/ssh_host_rsa_key"
cat > "$STATE/sshd_config" <<CONFIG
ListenAddress 127.0.0.1
Port 22
HostKey $STATE/ssh_host_ed25519_key
HostKey $STATE/ssh_host_rsa_key
PidFile $STATE/sshd.pid
AllowUsers $ACCOUNT
PasswordAuthentication yes
KbdInteractiveAuthentication no
PubkeyAuthentication no
UsePAM no
Subsystem sftp internal-sftp
CONFIG
/usr/sbin/sshd -f "$STATE/sshd_config"
echo "dock stand-in listening on 127.0.0.1:22 for $ACCOUNT"
